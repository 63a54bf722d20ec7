import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xlaymanager():
    planse = rs.ViewNames(True, 1)
    if not planse:
        print("IxleNia: nu există planșe." if RO else "IxleNia: there are no layouts.")
        return
    alesa = rs.ListBox(planse, "Planșa" if RO else "Layout", "IxleNia")
    if alesa: rs.CurrentView(alesa)


xlaymanager()
