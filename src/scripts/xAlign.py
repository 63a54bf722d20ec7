import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs

LATURI = ["Left", "Right", "Front", "Back", "Bottom", "Top"]


def xalign():
    obiecte = rs.GetObjects("Obiectele de mutat" if RO else "Objects to move", preselect=True)
    if not obiecte: return
    ref = rs.GetObject("Obiectul de referință" if RO else "Reference object")
    if not ref: return
    latura = rs.GetString("Latura" if RO else "Side", "Left", LATURI)
    if latura not in LATURI: return
    # Left/Right pe X, Front/Back pe Y, Bottom/Top pe Z; a doua din fiecare pereche e latura maximă
    i = LATURI.index(latura)
    ax, colt = i // 2, 6 if i % 2 else 0
    tinta = rs.BoundingBox(ref)[colt][ax]
    n = 0
    for o in obiecte:
        v = [0, 0, 0]
        v[ax] = tinta - rs.BoundingBox(o)[colt][ax]
        if v[ax]:
            rs.MoveObject(o, v)
            n += 1
    print(("IxleNia: {} obiecte mutate." if RO else "IxleNia: {} objects moved.").format(n))


xalign()
