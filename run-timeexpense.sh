#!/usr/bin/env bash
# Starts TELRIVIA Time Expense Mobile under Mono, on an X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 002_TELRIVIATimeExpenseMobile/TimeExpenseMobile.csproj -c Release -nologo -v q >/dev/null
export MONO_IOMAP=all
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
exec "${x[@]}" mono 002_TELRIVIATimeExpenseMobile/bin/Release/net48/TimeExpenseMobile.exe
