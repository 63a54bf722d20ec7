import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xdimonept():
    ales = rs.GetCurveObject("Curba" if RO else "Curve")
    if not ales: return
    d = rs.GetReal("Distanța cotei" if RO else "Offset", 50)
    if d is None: return
    a, b = rs.CurveStartPoint(ales[0]), rs.CurveEndPoint(ales[0])
    # perpendiculara pe curbă în planul XY
    n = rs.VectorUnitize(rs.VectorCrossProduct([0, 0, 1], b - a))
    rs.AddAlignedDimension(a, b, a + n * d)


xdimonept()
