PAYLOAD := $(wildcard payload/*)

all: bin/PridaVia.exe bin/libuser32.so

bin/PridaVia.exe: $(wildcard src/*.cs) $(PAYLOAD)
	mkdir -p bin
	mcs -target:winexe -out:$@ $(foreach f,$(PAYLOAD),-resource:$(f),payload.$(notdir $(f))) src/*.cs

bin/libuser32.so: stubs/user32.c
	mkdir -p bin
	gcc -shared -fPIC -o $@ $<

test: all
	bash tests/run.sh

run: all
	cd stubs && mono ../bin/PridaVia.exe

.PHONY: all test run
