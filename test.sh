#!/usr/bin/env bash
# Builds every project, starts the MongoDB stand-in on 127.0.0.1:27118 (the tests' App.config
# points there), runs the tests under Mono, and stops the stand-in.
set -e
cd "$(dirname "$0")"
dotnet build MiveRex.slnx
dotnet stubs/MongoStandIn/bin/Debug/net10.0/MongoStandIn.dll 27118 &
standin=$!
trap 'kill $standin' EXIT
MONO_IOMAP=all dotnet test tests/MiveRex.Tests --no-build
