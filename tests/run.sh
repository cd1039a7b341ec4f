#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (in a virtual display, for the tests that
# create controls); the last line gives the counts as "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Takeoff.sln -nologo -v quiet || exit 1
cd tests/bin/Debug
# The settings, hotkeys and layout files of the run go to a folder of their own, as at a first start.
export XDG_DATA_HOME=$(mktemp -d)
log=$(mktemp)
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe Takeoff.Tests.dll -noappdomain | tee "$log"
status=${PIPESTATUS[0]}
# Mono's graphics library can abort the process (SIGABRT, no summary) while its finalizer thread frees a
# font that the test thread's drawing races with; a run that ends with no summary is made once more.
if [ "$status" -ne 0 ] && ! grep -q 'Total:' "$log"; then
    MONO_IOMAP=all xvfb-run -a mono xunit.console.exe Takeoff.Tests.dll -noappdomain | tee "$log"
    status=${PIPESTATUS[0]}
fi
awk -F'[:,] *' '/Total:/ { for (i = 1; i < NF; i++) { if ($i ~ /Total$/) t = $(i+1); if ($i == "Errors" || $i == "Failed") f += $(i+1); if ($i == "Skipped") s = $(i+1) } }
  END { printf "%d passed, %d failed, %d skipped\n", t - f - s, f, s }' "$log"
exit $status
