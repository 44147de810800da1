#!/usr/bin/env bash
# The start: points the game's host names at this machine, starts the servers' stand-in in the background,
# then runs the player in the foreground (typed commands on standard input). The servers stop with it.
set -euo pipefail
cd "$(dirname "$0")/.."
HOSTS_LINE="127.0.0.1 logon.game.example mb.game.example mbtest.game.example login-server.example ioslogin.gameportal.example logon.gameserver.example login.gameserver.example"
grep -q "logon.game.example" /etc/hosts || echo "$HOSTS_LINE" >> /etc/hosts
dotnet build player/Player.csproj -nologo -v q >/dev/null
dotnet build stubs/Server/Server.csproj -nologo -v q >/dev/null
dotnet stubs/Server/bin/Debug/net10.0/Server.dll > "${SERVER_LOG:-/tmp/fishing-server.log}" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
for i in $(seq 1 50); do (exec 3<>/dev/tcp/127.0.0.1/9008) 2>/dev/null && break; sleep 0.2; done
dotnet player/bin/Debug/net10.0/Player.dll "$@"
