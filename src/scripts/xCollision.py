import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs
import scriptcontext as sc
import Rhino


def xcollision():
    placi = rs.GetObjects("Plăcile" if RO else "Boards", rs.filter.polysurface, preselect=True, custom_filter=lambda o, g, i: g.IsSolid)
    if not placi: return
    breps = [rs.coercebrep(o) for o in placi]
    nume = [rs.ObjectName(o) or str(o) for o in placi]
    lovite = set()
    for i in range(len(placi)):
        for j in range(i + 1, len(placi)):
            if Rhino.Geometry.Brep.CreateBooleanIntersection(breps[i], breps[j], sc.doc.ModelAbsoluteTolerance):
                print(("IxleNia: {} se suprapune cu {}." if RO else "IxleNia: {} overlaps {}.").format(nume[i], nume[j]))
                lovite.update((placi[i], placi[j]))
    rs.UnselectAllObjects()
    if lovite: rs.SelectObjects(list(lovite))
    else: print("IxleNia: nicio suprapunere." if RO else "IxleNia: no overlaps.")


xcollision()
