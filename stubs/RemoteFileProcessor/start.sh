# Starts the RemoteFileProcessor stand-in (a .NET Remoting server on 127.0.0.1:65100) under Mono from
# bin/, where stubs/GhostScript/start.sh puts the gswin32c stand-in, and waits until the port answers.
(cd bin && exec mono RemoteFileProcessor.exe >"$RUN_DIR/RemoteFileProcessor.log" 2>&1) &
echo $! > "$RUN_DIR/RemoteFileProcessor.pid"
for rfp_try in $(seq 50); do
	(exec 3<>/dev/tcp/127.0.0.1/65100) 2>/dev/null && break
	sleep 0.2
done
unset rfp_try
