import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xboardedit():
    placa = rs.GetObject("Placa" if RO else "Board", rs.filter.polysurface, True, custom_filter=lambda o, g, i: g.IsSolid)
    if not placa: return
    b = rs.BoundingBox(placa)
    d = [b[6][i] - b[0][i] for i in range(3)]
    ax = d.index(min(d))
    gros = rs.GetReal("Grosimea nouă" if RO else "New thickness", d[ax], 0)
    if not gros: return
    scara = [1, 1, 1]
    scara[ax] = gros / d[ax]
    rs.ScaleObject(placa, b[0], scara)


xboardedit()
