import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xdimsettings():
    stil = rs.CurrentDimStyle()
    h = rs.GetReal("Înălțimea textului" if RO else "Text height", rs.DimStyleTextHeight(stil), 0)
    if h is None: return
    s = rs.GetReal("Mărimea săgeții" if RO else "Arrow size", rs.DimStyleArrowSize(stil), 0)
    if s is None: return
    p = rs.GetInteger("Precizia liniară" if RO else "Linear precision", rs.DimStyleLinearPrecision(stil), 0)
    if p is None: return
    rs.DimStyleTextHeight(stil, h)
    rs.DimStyleArrowSize(stil, s)
    rs.DimStyleLinearPrecision(stil, p)
    print(("IxleNia: {}: text {}, săgeată {}, precizie {}." if RO else "IxleNia: {}: text {}, arrow {}, precision {}.").format(stil, h, s, p))


xdimsettings()
