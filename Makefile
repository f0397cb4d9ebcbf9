# make test: build everything and run all tests under Xvfb.
# make run: build, start the scope stand-in (127.0.0.1:3000 and $(SOCKET)) and the program.
PRELOAD = $(CURDIR)/stubs/serial_socket.so
SOCKET = /tmp/DCS-2000E
SCOPE = stubs/ScopeStandIn/bin/Debug/net48/ScopeStandIn.exe
PROGRAM = src/program/bin/Debug/net48/DCS_2000E_Wave.exe

.PHONY: build test run

$(PRELOAD): stubs/serial_socket.c
	gcc -shared -fPIC -O2 -Wall -o $@ $< -ldl

build: $(PRELOAD)
	dotnet build src/program/DCS_2000E_Wave.csproj
	dotnet build stubs/ScopeStandIn/ScopeStandIn.csproj

test: $(PRELOAD)
	dotnet build tests
	LD_PRELOAD=$(PRELOAD) xvfb-run -a dotnet test tests --no-build

run: build
	mono $(SCOPE) 3000 $(SOCKET) & scope=$$!; \
	LD_PRELOAD=$(PRELOAD) mono $(PROGRAM); \
	kill $$scope
