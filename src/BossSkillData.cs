/*
 * Holds one boss skill row, parsed by position in the order ID, name, cooldown (invariant-culture
 * float) and integer damage, and renders it as a labeled debug line.
 */
using System.Globalization;

public class BossSkillData {
    public int ID;
    public string name;
    public float CDTime;
    public int damage;
    public BossSkillData(DataConfig gc) {
        int cursor = 0;
        ID = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        CDTime = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        damage = int.Parse(gc.data[cursor++]);
    }

    public override string ToString() {
        string data = string.Empty;
        data += "ID = " + ID + ", ";
        data += "name = " + name + ", ";
        data += "CDTime + " + CDTime + ", ";
        data += "damage + " + damage + ", ";

        return data;
    }
}
