#!/usr/bin/env bash
# Starts MyStocks under Mono, on an X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 001_MyStocks/MyStocks.csproj -c Release -nologo -v q >/dev/null
export MONO_IOMAP=all
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
exec "${x[@]}" mono 001_MyStocks/bin/Release/net48/MyStocks.exe
