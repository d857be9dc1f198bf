#!/usr/bin/env bash
# Builds Firmware Manager, its tests and the stand-ins in stubs/, then runs the tests or starts the program.
#   bash build.sh test                          build everything and run the tests (needs $DISPLAY)
#   bash build.sh start [/sm] [/language:de-DE]  build and start the program with the stand-in module
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
out=$root/build
mkdir -p "$out"

build_stubs() {
	gcc -shared -fPIC -O2 -o "$out/libftd2xx.so" stubs/ftd2xx/*.c
	gcc -shared -fPIC -O2 -o "$out/libselvinexgdi.so" stubs/gdi32/*.c
}

# Puts the stand-ins beside an exe or test assembly: the D2XX library and mono's dllmap for gdi32.
place_stubs() {
	cp "$out/libftd2xx.so" "$out/libselvinexgdi.so" "$1/"
	cp stubs/gdi32/FirmwareManager.exe.config "$1/"
}

case "${1:-}" in
	test)
		build_stubs
		dotnet build tests/FirmwareManager.Tests/FirmwareManager.Tests.csproj -c Release -nologo -v q
		bin=tests/FirmwareManager.Tests/bin/Release/net48
		place_stubs "$bin"
		runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
		# the tests use their own module file and registry (HOME) so they leave the user's alone;
		# they run in the runner's own AppDomain, as mono can hang unloading a second one
		export HOME=$out/testhome FTD2XX_MODULE_FILE=$out/testhome/module.bin
		mkdir -p "$HOME"
		mono "$runner" "$bin/FirmwareManager.Tests.dll" -parallel none -noshadow -appdomains denied
		;;
	start)
		shift
		build_stubs
		dotnet build src/FirmwareManager.csproj -c Release -nologo -v q
		bin=src/bin/Release/net48
		place_stubs "$bin"
		# the stand-in module's flash: a new, empty file is a blank (raw) module
		export FTD2XX_MODULE_FILE=${FTD2XX_MODULE_FILE:-$out/module.bin}
		[ -e "$FTD2XX_MODULE_FILE" ] || : > "$FTD2XX_MODULE_FILE"
		exec mono "$bin/FirmwareManager.exe" "$@"
		;;
	*)
		echo "usage: bash build.sh test | start [/sm] [/language:de-DE]" >&2
		exit 2
		;;
esac
