# Builds the configurator, the adapter's stand-in and the preload library for its
# modem lines (stubs/), runs the tests under Xvfb, and starts the program with the stand-in.
SHELL := /bin/bash
PRELOAD := $(CURDIR)/stubs/build/modemlines.so
XUNIT := $(or $(NUGET_PACKAGES),$(HOME)/.nuget/packages)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
export BLE_SPP_LINES ?= /tmp/ble-spp-lines
HARDWARE ?= BTLE_SPP_V2
FIRMWARE ?= 1.70
DEVICES ?= Sensor-A,C47C8D6A1101,-58 Thermo,C47C8D6A1102,-71 Pumpe,C47C8D6A1103,-83

build:
	mkdir -p stubs/build
	gcc -shared -fPIC -O2 -Wall -o $(PRELOAD) stubs/modemlines.c -ldl
	dotnet build tests -c Release

test: build
	xvfb-run -a -s "-screen 0 1024x768x24" env LD_PRELOAD=$(PRELOAD) \
	  mono $(XUNIT) tests/bin/Release/net48/BLE_SPP_Config.Tests.dll -parallel none $(XUNIT_ARGS)

run: build
	trap 'kill $$(jobs -p) 2>/dev/null; sleep 1; find /dev/ttyUSB0 -maxdepth 0 -lname "/dev/pts/*" -delete' EXIT; \
	if [ -z "$$DISPLAY" ]; then Xvfb :99 -screen 0 1024x768x24 & export DISPLAY=:99; fi; \
	mono stubs/AdapterStandIn/bin/Release/net48/AdapterStandIn.exe $(HARDWARE) $(FIRMWARE) $(DEVICES) & sleep 2; \
	LD_PRELOAD=$(PRELOAD) mono src/bin/Release/net48/BLE_SPP_Config.exe

.PHONY: build test run
