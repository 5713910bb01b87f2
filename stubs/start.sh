#!/usr/bin/env bash
# Starts the launcher from its build output folder, on the stand-ins of stubs/: the game install,
# explorer and dxdiag on PATH, and the checksum service on 127.0.0.1. Builds the program first when
# it is not built. Without a display it runs under xvfb-run.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out="$(dirname "$here")/src/bin/Debug/net48"
[ -f "$out/VALBERIO.exe" ] || dotnet build "$(dirname "$here")/src/VALBERIO.csproj"
bash "$here/setup.sh" "$out"
python3 "$here/checksum_service.py" --port "${VALBERIO_CHECKSUM_PORT:-8765}" --genuine "$here/modpack" &
service=$!
trap 'kill $service 2>/dev/null' EXIT
export PATH="$here/bin:$PATH" MONO_IOMAP=all
cd "$out"
if [ -n "${DISPLAY:-}" ]; then
    mono VALBERIO.exe
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono VALBERIO.exe
fi
