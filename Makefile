MCS = mcs -sdk:4.8 -r:System.Windows.Forms.dll -r:System.Data.dll

bin/%.exe: */%.cs bin/QuaviVan.dll
	$(MCS) -r:bin/AutoCAD.dll -r:bin/QuaviVan.dll -out:$@ $<
bin/QuaviVan.dll: src/*.cs stubs/*.cs
	mkdir -p bin
	$(MCS) -t:library -nowarn:67 -out:bin/AutoCAD.dll stubs/*.cs
	$(MCS) -t:library -r:bin/AutoCAD.dll -out:$@ src/*.cs
test: bin/Tests.exe
	xvfb-run -a mono $< </dev/null
run: bin/Host.exe
	mono $<
.PHONY: test run
