# Starts the TalleZa stand-in (talleza.py: web service and sign-in page) for the tests; sourced by tests/run.sh.
# Exports TALLEZA_URL (its address) and TALLEZA_DIR (its calls.jsonl and customers.jsonl).
export TALLEZA_URL=http://127.0.0.1:8089
export TALLEZA_DIR="$RUN_DIR/talleza"
rm -rf "$TALLEZA_DIR"
mkdir -p "$TALLEZA_DIR"
/usr/bin/python3 stubs/TalleZa/talleza.py 8089 "$TALLEZA_DIR" >"$TALLEZA_DIR/server.log" 2>&1 &
echo $! > "$RUN_DIR/talleza.pid"
for i in $(seq 50); do
	(exec 3<>/dev/tcp/127.0.0.1/8089) 2>/dev/null && break
	sleep 0.2
done
