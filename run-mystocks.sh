#!/usr/bin/env bash
# Starts the quote stand-in (stubs/QuoteServer) on this machine, then MyStocks under Mono, on an
# X display, with its web requests sent to the stand-in through http_proxy.
set -euo pipefail
cd "$(dirname "$0")"
port=${QUOTE_PORT:-8089}
dotnet build 001_MyStocks/MyStocks.csproj -c Release -nologo -v q >/dev/null
dotnet build stubs/QuoteServer/QuoteServer.csproj -c Release -nologo -v q >/dev/null
mono stubs/QuoteServer/bin/Release/net48/QuoteServer.exe "$port" &
server=$!
trap 'kill $server' EXIT
export MONO_IOMAP=all http_proxy="http://127.0.0.1:$port/"
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
"${x[@]}" mono 001_MyStocks/bin/Release/net48/MyStocks.exe
