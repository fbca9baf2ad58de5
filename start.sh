#!/usr/bin/env bash
# The start: builds the Player and the game server stand-in, starts the server on 127.0.0.1 and
# the Player beside it. Standard input goes to the Player, one command a line (show, click PATH,
# type PATH TEXT, wait SECONDS, server CMD, quit); the Player hands a line `server CMD` in its turn
# to the server's standard input, which it gets as --server-input (`server drop` closes the client's
# connection, `server reply ID JSON` sets the reply to request ID). Options are handed to the Player.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-17000}
for p in stubs/GameServer stubs/Player; do
  out=$(dotnet build "$p" -nologo -v:q) || { echo "$out" >&2; exit 1; }
done
mkdir -p .persistent/server
[ -e .persistent/server/LocalPatch ] || ln -s "$PWD/data/LocalPatch" .persistent/server/LocalPatch
fifo=$(mktemp -u)
mkfifo "$fifo"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$port" --persistent .persistent/server <"$fifo" >>.persistent/server/out.log 2>&1 &
srv=$!
exec 3>"$fifo"
rm -f "$fifo"
trap 'echo quit >&3 2>/dev/null; kill $srv 2>/dev/null || true' EXIT
until (exec 4<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do
  kill -0 $srv 2>/dev/null || { tail -5 .persistent/server/out.log >&2; exit 1; }
  sleep 0.2
done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll --port "$port" --server-input /dev/fd/3 "$@"
