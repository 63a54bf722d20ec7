import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xboard():
    curbe = rs.GetObjects("Curbele închise plane" if RO else "Closed planar curves", rs.filter.curve, preselect=True)
    if not curbe: return
    gros = rs.GetReal("Grosimea" if RO else "Thickness", 18, 0)
    if not gros: return
    n = 0
    for c in curbe:
        if not (rs.IsCurveClosed(c) and rs.IsCurvePlanar(c)): continue
        plan = rs.CurvePlane(c)
        s = rs.ExtrudeCurveStraight(c, plan.Origin, plan.Origin + plan.ZAxis * gros)
        if s and rs.CapPlanarHoles(s): n += 1
    print(("IxleNia: {} plăci create." if RO else "IxleNia: {} boards made.").format(n))


xboard()
