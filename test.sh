#!/usr/bin/env bash
# Builds everything, starts the whole shop (./start.sh), runs the tests in tests/ against it
# through its pages, and stops the shop again.
set -uo pipefail
cd "$(dirname "$0")"
./start.sh || { ./stop.sh; exit 1; }
dotnet test tests/Eshop.Tests/Eshop.Tests.csproj -nologo 2>&1 | tee .run/test.log
status=${PIPESTATUS[0]}
./stop.sh
# The closing line in the plain form CI reads.
summary=$(grep -Eo 'Failed: +[0-9]+, Passed: +[0-9]+' .run/test.log | tail -1)
if [ -n "$summary" ]; then
    failed=$(echo "$summary" | grep -Eo 'Failed: +[0-9]+' | grep -Eo '[0-9]+')
    passed=$(echo "$summary" | grep -Eo 'Passed: +[0-9]+' | grep -Eo '[0-9]+')
    echo "$passed passed, $failed failed"
fi
exit $status
