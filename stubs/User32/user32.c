/* Stand-in for Windows User32.dll: only SetForegroundWindow, the one import LicenseScanner calls.
   Built by gcc into bin/libUser32.so, which Mono loads for [DllImport("User32.dll")].
   There is no window manager call to make here: it reports success. */
int SetForegroundWindow(void *hwnd)
{
	return 1;
}
