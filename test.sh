#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono, on an X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Programs.sln -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all HOME="$(mktemp -d)"
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
set +e
timeout 1200 "${x[@]}" mono "$runner" tests/bin/Release/net48/Tests.dll -parallel none -noshadow -noappdomain | tee "$HOME/xunit.log"
set -e
# The runner's summary decides: under Mono, a form's finalizer can fail after it, at exit.
# Prints the plain closing line, N passed, N failed.
awk '/Total: [0-9]+/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { print t - f " passed, " f + e " failed"; exit !(t > 0 && f + e == 0) }' "$HOME/xunit.log"
