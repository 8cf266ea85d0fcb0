# Puts the gswin32c stand-in where ConvertPSFileToPDF.ConvertFile finds it from bin/ (the folder the
# tests and the RemoteFileProcessor stand-in run from). The code's path
# "c:\program files\GhostScript\gs7.05\bin\gswin32c.exe" is relative here: FileInfo checks a file of
# that very name, backslashes and all, and Mono starts it with the backslashes turned to slashes.
mkdir -p "bin/c:/program files/GhostScript/gs7.05/bin"
cp stubs/GhostScript/gswin32c "bin/c:/program files/GhostScript/gs7.05/bin/gswin32c.exe"
ln -sf "c:/program files/GhostScript/gs7.05/bin/gswin32c.exe" 'bin/c:\program files\GhostScript\gs7.05\bin\gswin32c.exe'
