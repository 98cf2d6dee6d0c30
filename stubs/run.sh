#!/bin/bash
# Start command: builds DORMEVAN and starts it under Mono with the stand-ins of stubs/ (both
# stand-in dongles plugged in unless DORMEVAN_STUB_DONGLES says otherwise), under Xvfb when there
# is no display. The dongles' calibration files are installed in the master folder first.
set -e
cd "$(dirname "$0")/.."
dotnet build src/DORMEVAN.csproj
master="$HOME/Zenverix Tech/DORMEVAN Spectrum Analyzer"
mkdir -p "$master"
cp -r stubs/native/devices/amp_ofst.dat stubs/native/devices/freq_ofst.dat stubs/native/devices/Calibration "$master/"
export MONO_IOMAP=all MONO_THREADS_SUSPEND=hybrid DORMEVAN_STUB_DONGLES="${DORMEVAN_STUB_DONGLES-CN41800001234,CN63800001100}"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x800x24" mono src/bin/Debug/net48/DORMEVAN.exe
fi
exec mono src/bin/Debug/net48/DORMEVAN.exe
