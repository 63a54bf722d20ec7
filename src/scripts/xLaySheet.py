import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs

HARTIE = {"A4": (297, 210), "A3": (420, 297), "A2": (594, 420), "A1": (841, 594), "A0": (1189, 841)}


def xlaysheet():
    n = len(rs.ViewNames(True, 1) or []) + 1
    nume = rs.GetString("Numele planșei" if RO else "Layout name", ("Plansa %d" if RO else "Sheet %d") % n)
    if not nume: return
    hartie = rs.GetString("Hârtia" if RO else "Paper", "A3", ["A4", "A3", "A2", "A1", "A0"])
    if hartie not in HARTIE: return
    rs.CurrentView(rs.AddLayout(nume, HARTIE[hartie]))


xlaysheet()
