#!/usr/bin/env bash
# Builds the solution, starts the stand-ins the tests use (each stubs/*/start.sh, sourced, so it may
# export settings), runs every test assembly under Mono and prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
export RUN_DIR="$root/bin/run"
mkdir -p "$RUN_DIR"
export MONO_IOMAP=all

stop_services()
{
	for p in "$RUN_DIR"/*.pid; do
		[ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null
		rm -f "$p"
	done
}
trap stop_services EXIT

dotnet build LicenseScanner.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }

if [ -z "${DISPLAY:-}" ]; then
	Xvfb :99 -nolisten tcp >/dev/null 2>&1 &
	echo $! > "$RUN_DIR/xvfb.pid"
	export DISPLAY=:99
fi
for s in stubs/*/start.sh; do
	[ -f "$s" ] && . "$s"
done

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0
failed=0
for assembly in bin/*.Tests.dll bin/*.Tests.exe; do
	log="$RUN_DIR/$(basename "$assembly").log"
	(cd bin && mono "$runner" "$(basename "$assembly")" -noappdomain -verbose) 2>&1 | tee "$log"
	line=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$log" | tail -1)
	if [ -z "$line" ]; then
		failed=$((failed + 1))
		continue
	fi
	set -- $(echo "$line" | tr -cd '0-9 ' )
	passed=$((passed + $1 - $2 - $3 - $4))
	failed=$((failed + $2 + $3))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
