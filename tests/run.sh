#!/bin/bash
# Builds LanraFen with its tests and runs them under Mono inside a virtual display.
# Prints the runner's result as "N passed, N failed" and exits non-zero when a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/LanraFen.Tests/LanraFen.Tests.csproj -c Debug -nologo -v q || exit 1
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$(mktemp)
# Each run gets its own settings folder, so no test sees the user's snippets.
export XDG_CONFIG_HOME=$(mktemp -d)
xvfb-run -a mono "$runner" tests/LanraFen.Tests/bin/Debug/net48/LanraFen.Tests.dll -noshadow -parallel none 2>&1 | tee "$out"
line=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$out" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
