#!/usr/bin/env bash
# Starts the backend stand-in on 127.0.0.1:5080, the eSzig card client stand-in on
# 127.0.0.1:19750 and the app on 127.0.0.1:5000 together;
# Ctrl+C stops them.
set -e
cd "$(dirname "$0")"
dotnet build Velranex.sln -v quiet -nologo
dotnet run --no-build --project stubs/Velranex.Backend --urls http://127.0.0.1:5080 &
backend=$!
dotnet run --no-build --project stubs/Velranex.EszigClient &
cardclient=$!
trap 'kill $backend $cardclient 2>/dev/null' EXIT
echo "Open http://127.0.0.1:5000/ and sign in as admin / Admin123!"
dotnet run --no-build --project Velranex.App --urls http://127.0.0.1:5000
