import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xline():
    a = rs.GetPoint("Punctul de start" if RO else "Start point")
    if a is None: return
    b = rs.GetPoint("Direcția" if RO else "Direction", a)
    if b is None: return
    lung = rs.GetReal("Lungimea" if RO else "Length", rs.Distance(a, b), 0)
    if not lung: return
    rs.AddLine(a, a + rs.VectorUnitize(b - a) * lung)


xline()
