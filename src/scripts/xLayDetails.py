import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs
import scriptcontext as sc
import Rhino


def xlaydetails():
    v = sc.doc.Views.ActiveView
    if not isinstance(v, Rhino.Display.RhinoPageView):
        print("IxleNia: vederea curentă nu e o planșă." if RO else "IxleNia: the current view is not a layout.")
        return
    m = 10
    w, h = (v.PageWidth - 3 * m) / 2, (v.PageHeight - 3 * m) / 2
    # titlu, proiecție (rs.AddDetail), coloană, rând de jos în sus
    for titlu, proiectie, c, r in [("Top", 1, 0, 1), ("Front", 5, 0, 0), ("Right", 4, 1, 0), ("Perspective", 7, 1, 1)]:
        x, y = m + c * (w + m), m + r * (h + m)
        rs.AddDetail(v.MainViewport.Id, (x, y), (x + w, y + h), titlu, proiectie)


xlaydetails()
