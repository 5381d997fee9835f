#!/bin/bash
# The start command: starts the servers' stand-in (stubs/GameServer) in the background, waits until it listens, then runs
# the Player (stubs/Player, the engine player's part) with this script's arguments and standard input (the typed commands).
# The stand-in's output goes to a log file (named at the start); the stand-in is stopped when the Player ends.
# Usage: bash stubs/start.sh [ACCOUNT] [--log] [--app-version V] [--drop-after S] [< COMMANDS]    e.g. bash stubs/start.sh acct < stubs/login.txt
# The stand-in's options: --app-version V, the app version its version check answers (the seed's otherwise; a newer one
# than the app's asks for the store update); --drop-after S, the session ends S seconds after the gateway login (a drop).
cd "$(dirname "$0")/.." || exit 1
player=() standin=()
while [ $# -gt 0 ]; do
    case "$1" in --app-version|--drop-after) standin+=("$1" "$2"); shift 2;; *) player+=("$1"); shift;; esac
done
log=$(mktemp "${TMPDIR:-/tmp}/gameserver.XXXXXX.log")
tail -f /dev/null | dotnet run --project stubs/GameServer -- "${standin[@]}" > "$log" 2>&1 &
server=$!
feeder=$(jobs -p)
trap 'kill $server $feeder 2> /dev/null' EXIT
echo "> servers' stand-in starting (log: $log)"
until grep -q '^tcp game' "$log"; do
    if ! kill -0 $server 2> /dev/null; then
        cat "$log" >&2
        echo "> the servers' stand-in did not start" >&2
        exit 1
    fi
    sleep 0.5
done
dotnet run --project stubs/Player -- "${player[@]}"
