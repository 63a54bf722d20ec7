import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xnest():
    piese = rs.GetObjects("Piesele plane" if RO else "Flat parts", preselect=True)
    if not piese: return
    W = rs.GetReal("Lățimea foii" if RO else "Sheet width", 2800, 0)
    if not W: return
    H = rs.GetReal("Înălțimea foii" if RO else "Sheet height", 2070, 0)
    if not H: return
    g = rs.GetReal("Distanța" if RO else "Gap", 10, 0)
    if g is None: return
    cutii = sorted(((rs.BoundingBox(o), o) for o in piese), key=lambda c: c[0][6].Y - c[0][0].Y, reverse=True)
    foaie, x, y, rand, puse, mari = 0, g, g, 0, 0, []
    for b, o in cutii:
        w, h = b[6].X - b[0].X, b[6].Y - b[0].Y
        if w + 2 * g > W or h + 2 * g > H:
            mari.append(rs.ObjectName(o) or str(o))
            continue
        if x + w + g > W: x, y, rand = g, y + rand + g, 0
        if y + h + g > H: foaie, x, y, rand = foaie + 1, g, g, 0
        rs.MoveObject(o, [foaie * (W + 100) + x - b[0].X, y - b[0].Y, 0])
        x, rand, puse = x + w + g, max(rand, h), puse + 1
    foi = foaie + 1 if puse else 0
    for k in range(foi):
        rs.AddRectangle(rs.MovePlane(rs.WorldXYPlane(), [k * (W + 100), 0, 0]), W, H)
    if mari: print(("IxleNia: mai mari decât foaia: " if RO else "IxleNia: larger than a sheet: ") + ", ".join(mari))
    print(("IxleNia: {} piese pe {} foi." if RO else "IxleNia: {} parts placed on {} sheets.").format(puse, foi))


xnest()
