import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def marimi(o):
    b = rs.BoundingBox(o)
    return sorted((b[6][i] - b[0][i] for i in range(3)), reverse=True)


def xboxsort():
    placi = rs.GetObjects("Plăcile" if RO else "Boards", rs.filter.polysurface, preselect=True, custom_filter=lambda o, g, i: g.IsSolid)
    if not placi: return
    for i, o in enumerate(sorted(placi, key=marimi, reverse=True)):
        rs.ObjectName(o, "P%d" % (i + 1))
    print(("IxleNia: {} plăci numite." if RO else "IxleNia: {} boards named.").format(len(placi)))


xboxsort()
