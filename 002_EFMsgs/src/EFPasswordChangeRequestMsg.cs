/*
 * Carries an EF19 request that holds the current password and a new password as two plain string
 * fields. The message-based constructor checks that the source has the EF19 code, then copies the
 * raw values for codes 5029 and 5035 without any parsing. ToString writes both values back after
 * the header. Equals and GetHashCode compare only these two strings, so no other message data
 * affects equality.
 */
using System;
using System.Text;

using IxnoZa.Exceptions;


namespace EFMsgs
{
	public class EFPasswordChangeRequestMsg : EFMsg
	{
    public const string msgTypeCode = "EF19";

    private const string currentPasswordCode = "5029";
    private const string newPasswordCode = "5035";
    private string _currentPassword;
    private string _newPassword;

    public string CurrentPassword
    {
      get
      {
        return _currentPassword;
      }
      set
      {
        _currentPassword = value;
      }
    }

    public string NewPassword
    {
      get
      {
        return _newPassword;
      }
      set
      {
        _newPassword = value;
      }
    }

    /// <summary>
    /// Public, so callers can build an empty request and fill it through the setters; the other
    /// constructors chain here to set msgType.
    /// </summary>
    public EFPasswordChangeRequestMsg() : base()
    {
      msgType = msgTypeCode;
    }

    public EFPasswordChangeRequestMsg(EFMsg message) : this()
    {
      if (msgType != message.msgType)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because its type does not match the expected.", message.ToString());
      }

      // transfer the body content to this object
      bodyContents = message.bodyContents;
      try
      {
        // Codes and values alternate. Each recognised code copies the next entry verbatim, and a
        // repeated code keeps the last value.
        for (int i = 0; i < bodyContents.Count; i++)
        {
          switch (bodyContents[i])
          {
            case currentPasswordCode:
              _currentPassword = bodyContents[++i];
              break;
            case newPasswordCode:
              _newPassword = bodyContents[++i];
              break;
            default:	// do not recognize the body message
              OnUnknownField(ref i);
              break;
          }
        }
      }
      catch (ArgumentOutOfRangeException)
      {
        // Reached when a password code is the last body entry, so ++i reads past the end of the
        // body.
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because one or more of its fields values are missing.",
          message.ToString());
      }
      catch (FormatException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because it has one or more invalid fields.", message.ToString());
      }
      catch (InvalidEFMsgException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because one or more of its fields values are missing.", message.ToString());
      }
      catch
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest.", message.ToString());
      }
    }
    
    public EFPasswordChangeRequestMsg(string currentPassword, string newPassword) : this()
    {
      _currentPassword = currentPassword;
      _newPassword = newPassword;
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();

	    // create the header
      AppendHeader(builder);

	    // add the fields to the body
      AppendBodyField(builder, currentPasswordCode, _currentPassword);
      // Both fields are written whether or not they were set, in the order current password, then
      // new password.
      AppendBodyField(builder, newPasswordCode, _newPassword);
		
      return builder.ToString();
    }
	
    /// <summary>
    /// <para>EF19 messages are considered to be equal if their CurrentPassword and NewPassword are the same.</para>
    /// </summary>
    public override bool Equals(object obj)
    {
      EFPasswordChangeRequestMsg other = obj as EFPasswordChangeRequestMsg;
      if (other == null)
        return false;
      // String == compares ordinally and treats two nulls as equal. Because of the as cast, an
      // instance of a derived class can also compare equal.
      return (this.CurrentPassword == other.CurrentPassword && this.NewPassword == other.NewPassword);
    }

    /// <summary>
    /// Hashes the two passwords Equals compares, so two equal messages hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      // XOR makes the hash ignore order, so current "a" with new "b" and current "b" with new "a"
      // hash alike without being equal, and identical passwords hash to 0. Both are allowed
      // collisions.
      return (CurrentPassword == null ? 0 : CurrentPassword.GetHashCode()) ^ (NewPassword == null ? 0 : NewPassword.GetHashCode());
    }

  }
}
