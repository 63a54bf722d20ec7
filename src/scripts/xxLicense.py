import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import sys


def xxlicense():
    dosar = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "License")
    if not os.path.isfile(os.path.join(dosar, "ixlenia_license.pyd")):
        print("❌ IxleNia: Fișierul de licență nu a fost găsit!")
        return
    if dosar not in sys.path:
        sys.path.insert(0, dosar)
    import ixlenia_license
    ixlenia_license.run_init()


xxlicense()
