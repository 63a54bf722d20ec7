import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xunroll():
    obiecte = rs.GetObjects("Suprafețele" if RO else "Surfaces", rs.filter.surface | rs.filter.polysurface, preselect=True)
    if not obiecte: return
    x, n = None, 0
    for o in obiecte:
        rezultat = rs.UnrollSurface(o)
        if not rezultat: continue
        b = rs.BoundingBox(rezultat)
        # fiecare rezultat trece la dreapta celor de dinainte, la 10 mm
        dx = 0 if x is None else x - b[0].X
        rs.MoveObjects(rezultat, [dx, 0, 0])
        x = b[6].X + dx + 10
        n += 1
    print(("IxleNia: {} suprafețe desfășurate." if RO else "IxleNia: {} surfaces unrolled.").format(n))


xunroll()
