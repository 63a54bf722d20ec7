import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs
import scriptcontext as sc
import Rhino


def xlaysection():
    v = sc.doc.Views.ActiveView
    if not isinstance(v, Rhino.Display.RhinoPageView):
        print("IxleNia: vederea curentă nu e o planșă." if RO else "IxleNia: the current view is not a layout.")
        return
    axa = rs.GetString("Axa" if RO else "Axis", "Y", ["X", "Y", "Z"])
    if axa not in ("X", "Y", "Z"): return
    poz = rs.GetReal("Poziția tăieturii" if RO else "Cut position", 0)
    if poz is None: return
    a = rs.GetPoint("Primul colț" if RO else "First corner")
    if a is None: return
    b = rs.GetPoint("Al doilea colț" if RO else "Second corner", a)
    if b is None: return
    i = "XYZ".index(axa)
    bb = sc.doc.Objects.BoundingBox
    detaliu = rs.AddDetail(v.MainViewport.Id, (a.X, a.Y), (b.X, b.Y), None, (4, 5, 1)[i])
    if not detaliu: return
    vp = rs.coercerhinoobject(detaliu).Viewport
    o = [bb.Center.X, bb.Center.Y, bb.Center.Z]
    o[i] = poz
    # planul stă în fața camerei detaliului: săgeata lui merge în direcția camerei, spre partea
    # rămasă vizibilă, așa că detaliul vede tăietura; taie doar acest detaliu
    plan = Rhino.Geometry.Plane(Rhino.Geometry.Point3d(*o), vp.CameraDirection)
    marime = bb.Diagonal.Length
    rs.AddClippingPlane(plan, marime, marime, vp.Id)


xlaysection()
