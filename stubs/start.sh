#!/usr/bin/env bash
# Starts the controller stand-in on the pseudo-terminal COM7 in the program's folder, then the
# program (type COM7 as its port). Arguments go to the stand-in: another registers file and/or
# overrides such as 22=8000. The stand-in ends with the program.
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)
cd "$stubs/../MELTEVEX/bin/Debug/net48"
socat pty,raw,echo=0,link=COM7 EXEC:"mono $stubs/LaserController/bin/Debug/net48/LaserController.exe${*:+ $*}" &
controller=$!
trap 'kill $controller 2>/dev/null' EXIT
while [ ! -e COM7 ]; do sleep 0.1; done
LD_PRELOAD="$PWD/libptyioctl.so" MONO_IOMAP=all mono MELTEVEX.exe
