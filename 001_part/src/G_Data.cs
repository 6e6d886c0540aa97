/*
 * Holds one value slot readable as int, float or string, plus a list of child slots. Numeric
 * values are stored offset by a per-instance random amount: the private Ival and Fval properties
 * add FLAG on write and subtract it on read, so public getters and setters see the plain number.
 * The typed getters return the field matching their return type, unless tryParse is set; then they
 * convert from the field that mType selects. G_DataInfo wraps an array of these slots.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class G_Data
{
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so FLAG is 124 to 878. Example:
    /// with FLAG 200, setVal(5) stores iVal 205 and getVali returns 5.
    /// </summary>
    private int FLAG = UnityEngine.Random.Range(124, 879);
    private float fVal;
    private int iVal;
    public List<G_Data> list;
    internal G_ValueType mType;
    private string sVal;

    public G_Data()
    {
        this.Reset();
    }

    public void addVal(int val)
    {
        this.Ival += val;
    }

    /// <summary>
    /// Without tryParse the float field is returned whatever mType says; with it, mType picks the
    /// source. Only setVal(string) assigns mType.
    /// </summary>
    public float getValf(bool tryParse = false)
    {
        if (tryParse)
        {
            switch (this.mType)
            {
                case G_ValueType.Int:
                    return (float) this.Ival;

                case G_ValueType.Float:
                    return this.Fval;

                case G_ValueType.String:
                {
                    float result = -1f;
                    // TryParse writes its out argument even when parsing fails, so an unparsable
                    // string yields 0 here.
                    float.TryParse(this.sVal, out result);
                    return result;
                }
            }
        }
        return this.Fval;
    }

    public int getVali(bool tryParse = false)
    {
        if (tryParse)
        {
            switch (this.mType)
            {
                case G_ValueType.Int:
                    return this.Ival;

                case G_ValueType.Float:
                    return (int) this.Fval;

                case G_ValueType.String:
                {
                    int result = -1;
                    int.TryParse(this.sVal, out result);
                    return result;
                }
            }
        }
        return this.Ival;
    }

    public string getValstr(bool tryParse = false)
    {
        if (tryParse)
        {
            switch (this.mType)
            {
                case G_ValueType.Int:
                    return this.Ival.ToString();

                case G_ValueType.Float:
                    return this.Fval.ToString();

                case G_ValueType.String:
                    return this.sVal;
            }
        }
        return this.sVal;
    }

    /// <summary>
    /// Zeroes the numbers and empties the string but keeps mType. It creates the child list if
    /// absent and resets each child in place without removing any.
    /// </summary>
    public void Reset()
    {
        this.Ival = 0;
        this.Fval = 0f;
        this.sVal = "";
        if (this.list == null)
        {
            this.list = new List<G_Data>();
        }
        for (int i = 0; i < this.list.Count; i++)
        {
            this.list[i].Reset();
        }
    }

    public void setVal(int val)
    {
        this.Ival = val;
    }

    public void setVal(float val)
    {
        this.Fval = val;
    }

    public void setVal(string val)
    {
        this.mType = G_ValueType.String;
        this.sVal = val;
    }

    private float Fval
    {
        get
        {
            return (this.fVal - this.FLAG);
        }
        set
        {
            this.fVal = value + this.FLAG;
        }
    }

    private int Ival
    {
        get
        {
            return (this.iVal - this.FLAG);
        }
        set
        {
            this.iVal = value + this.FLAG;
        }
    }
}

[Serializable]
internal class G_DataInfo
{
    public G_Data[] data;
}
