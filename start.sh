#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1 and the game (host/) pointed at it; commands are read
# from standard input (see README). GAME_PORT and GAME_DATA_DIR may be set.
set -euo pipefail
cd "$(dirname "$0")"
port=${GAME_PORT:-9100}
dotnet build -v q -nologo host/Host.csproj >&2
dotnet build -v q -nologo stubs/GameServer/GameServer.csproj >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
GAME_SERVER="ws://127.0.0.1:$port" dotnet host/bin/Debug/net10.0/Host.dll
