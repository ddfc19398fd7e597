/*
 * Value type for one market-data entry. Each entry also serves as the base that the next entry's
 * price and time deltas are computed from. Its default value (all zeros, default Time) is the base
 * for the first update of a request id. Because it is a struct, assignments copy the values.
 */
using System;
using System.Text;

namespace LorraLin.ClientServer.Binary.MD
{
  public struct MdEntry
  {
    uint _id;
    int _price;
    uint _quantity;
    uint _position;
    uint _buyer;
    uint _seller;
    uint _uint0;
    uint _uint1;
    UpdateAction _updateAction;
    DateTime _time;

    public uint Id { get { return _id; } set { _id = value; } }
    public int Price { get { return _price; } set { _price = value; } }
    public uint Quantity { get { return _quantity; } set { _quantity = value; } }
    public uint Position { get { return _position; } set { _position = value; } }
    public uint Buyer { get { return _buyer; } set { _buyer = value; } }
    public uint Seller { get { return _seller; } set { _seller = value; } }
    public UpdateAction UpdateAction { get { return _updateAction; } set { _updateAction = value; } }
    public DateTime Time { get { return _time; } set { _time = value; } }
    public uint UInt0 { get { return _uint0; } set { _uint0 = value; } }
    public uint UInt1 { get { return _uint1; } set { _uint1 = value; } }

    /// <summary>
    /// Compares all ten fields; this overload takes an MdEntry directly and does not override
    /// object.Equals.
    /// </summary>
    public bool Equals(MdEntry other)
    {
      if (Id != other.Id) return false;
      if (Price != other.Price) return false;
      if (Quantity != other.Quantity) return false;
      if (Position != other.Position) return false;
      if (Buyer != other.Buyer) return false;
      if (Seller != other.Seller) return false;
      if (UInt0 != other.UInt0) return false;
      if (UInt1 != other.UInt1) return false;
      if (UpdateAction != other.UpdateAction) return false;
      if (Time != other.Time) return false;

      return true;
    }

    /// <summary>
    /// Reuses the StringBuilder overload with an initial capacity of 16.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder(16);
      ToString(sb);
      return sb.ToString();
    }
    /// <summary>
    /// Appends each non-zero field as " Name:value", so a default entry adds nothing and Time is
    /// never written; Price 5 and Quantity 2 give " Price:5 Quantity:2".
    /// </summary>
    public void ToString(StringBuilder sb)
    {
      if (Id != 0)
      {
        sb.Append(" Id:"); sb.Append(Id);
      }
      if (Price != 0)
      {
        sb.Append(" Price:"); sb.Append(Price);
      }
      if (Quantity != 0)
      {
        sb.Append(" Quantity:"); sb.Append(Quantity);
      }
      if (Position != 0)
      {
        sb.Append(" Position:"); sb.Append(Position);
      }
      if (Buyer != 0)
      {
        sb.Append(" Buyer:"); sb.Append(Buyer);
      }
      if (Seller != 0)
      {
        sb.Append(" Seller:"); sb.Append(Seller);
      }
      if (UpdateAction != (UpdateAction)0)
      {
        sb.Append(" UpdateAction:"); sb.Append(UpdateAction);
      }
      if (UInt0 != 0)
      {
        sb.Append(" UInt0:"); sb.Append(UInt0);
      }
      if (UInt1 != 0)
      {
        sb.Append(" UInt1:"); sb.Append(UInt1);
      }
    }
  }
}
