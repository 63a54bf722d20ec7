import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def marimi(o):
    b = rs.BoundingBox(o)
    return sorted((round(b[6][i] - b[0][i], 1) for i in range(3)), reverse=True)


def xlists():
    placi = rs.GetObjects("Plăcile" if RO else "Boards", rs.filter.polysurface, preselect=True, custom_filter=lambda o, g, i: g.IsSolid)
    if not placi: return
    randuri = {}
    for o in placi:
        k = tuple([rs.ObjectName(o) or ""] + marimi(o))
        randuri[k] = randuri.get(k, 0) + 1
    linii = ["Nume;Buc;Lungime;Latime;Grosime" if RO else "Name;Qty;Length;Width;Thickness"]
    linii += ["%s;%d;%g;%g;%g" % (k[0], n, k[1], k[2], k[3]) for k, n in sorted(randuri.items())]
    print("\n".join(linii))
    f = rs.SaveFileName("Lista de debitare" if RO else "Cut list", "CSV (*.csv)|*.csv||")
    if not f: return
    with open(f, "w") as csv:
        csv.write("\n".join(linii) + "\n")
    print(("IxleNia: lista salvată în " if RO else "IxleNia: list saved to ") + f)


xlists()
