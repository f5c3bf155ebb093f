#!/bin/sh
# Stand-in for a serial device: a socat pair of pseudo-terminals, one end
# linked as /dev/ttyUSB9 (the program lists it), the other at $SERIAL_PEER.
# Runs the given command with ptyshim.so preloaded, then stops socat.
# Usage: stubs/serial.sh COMMAND [ARGS...]
set -e
here=$(cd "$(dirname "$0")" && pwd)
export SERIAL_PEER=${SERIAL_PEER:-/tmp/myVsCom-peer}
gcc -shared -fPIC -o /tmp/myVsCom-ptyshim.so "$here/ptyshim.c" -ldl
socat pty,raw,echo=0,link=/dev/ttyUSB9 pty,raw,echo=0,link="$SERIAL_PEER" &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null' EXIT
trap 'exit 1' INT TERM
while [ ! -e /dev/ttyUSB9 ] || [ ! -e "$SERIAL_PEER" ]; do sleep 0.1; done
echo "serial stand-in: /dev/ttyUSB9 <-> $SERIAL_PEER"
LD_PRELOAD=/tmp/myVsCom-ptyshim.so "$@"
