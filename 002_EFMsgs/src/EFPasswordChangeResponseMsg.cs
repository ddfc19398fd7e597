/*
 * Carries an EF20 reply to a password change: a ResponseCode, an optional text and a flag asking
 * for the client to be disconnected. The message-based constructor checks the EF20 code and reads
 * these fields from the body's code/value pairs. ToString always writes the code but writes the
 * other two only when they hold something, so an absent field parses back as false or null.
 * Equality and hashing look at the response code alone.
 */
using System;
using System.Text;

using IxnoZa.Exceptions;


namespace EFMsgs
{
	public class EFPasswordChangeResponseMsg : EFMsg
	{
    /// <summary>
    /// Byte-backed, matching the byte cast used when the code is parsed and written.
    /// </summary>
    public enum ResponseCode : byte
    {
      Accepted = 0,
      RejectedWeakPassword = 1,
      RejectedWrongCurrentPassword = 2,
      DatabaseError = 3
    };

    public const string msgTypeCode = "EF20";
    private const string responseCode = "5036";
    private const string textFieldCode = "58";
    private const string DisconnectClientFieldCode = "DisCli";
    private ResponseCode _response;
    private string _text;

    /// <summary>
    /// Starts false, so a body without DisCli means the client stays connected.
    /// </summary>
    private bool _disconnectClient = false;

    public EFPasswordChangeResponseMsg() : base()
    {
      msgType = msgTypeCode;
    }

    public EFPasswordChangeResponseMsg(EFMsg message) : this()
    {
      if (msgType != message.msgType)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because its type does not match the expected."
          , message.ToString());
      }

      // transfer the body content to this object
      bodyContents = message.bodyContents;
      try
      {
        for (int i = 0; i < bodyContents.Count; i++)
        {
          switch (bodyContents[i])
          {
            case responseCode:
              // The int.Parse result is narrowed to byte before the enum cast. In the default
              // unchecked context "258" becomes 2, which is RejectedWrongCurrentPassword, and
              // values above 3 yield undefined members rather than an error.
              _response = (ResponseCode) (byte) int.Parse(bodyContents[++i]);
              break;
            case textFieldCode:
              _text = bodyContents[++i];
              break;
            case DisconnectClientFieldCode:
              // Only the exact string Y sets the flag; N, y or any other text leaves it false.
              _disconnectClient = (bodyContents[++i] == "Y");
              break;
            default:	// do not recognize the body message
              OnUnknownField(ref i);
              break;
          }
        }
      }
      catch (ArgumentOutOfRangeException)
      {
        // Reached when a code is the last body entry, so ++i reads past the end of the body.
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because one or more of its fields values are " +
          "missing.", message.ToString());
      }
      catch (FormatException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because it has one or more invalid fields.", message.ToString());
      }
      catch (InvalidEFMsgException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest because one or more of its fields values are " +
          "missing.", message.ToString());
      }
      catch
      {
        // Takes the remaining failures, for example the OverflowException that int.Parse throws
        // for digits beyond int range.
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an " +
          "EFPasswordChangeRequest.", message.ToString());
      }
    }

    public EFPasswordChangeResponseMsg(ResponseCode response) : this()
    {
      _response = response;
    }
    
    public ResponseCode Response
    {
      get
      {
        return _response;
      }

      set
      {
        _response = value;
      }
    }
    
    /// <summary>
    /// Derived from the response code, so it follows any later change made through the Response
    /// setter.
    /// </summary>
    public bool Accepted
    {
      get
      {
        return _response == ResponseCode.Accepted;
      }
    }
    
    public bool DisconnectClient
    {
      get
      {
        return _disconnectClient;
      }

      set
      {
        _disconnectClient = value;
      }
    }
    
    public string Text
    {
      get
      {
        return _text;
      }

      set
      {
        _text = value;
      }
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();

	    // create the header
      AppendHeader(builder);

	    // add the fields to the body
      AppendBodyField(builder, responseCode, ((byte)_response).ToString());
      // DisCli is written only when true, and the text only when not null, which mirrors how the
      // constructor defaults both.
      if (_disconnectClient)
        AppendBodyField(builder, DisconnectClientFieldCode, "Y");
      if (_text != null)
        AppendBodyField(builder, textFieldCode, _text);
		
      return builder.ToString();
    }

    public override string BuildHumanReadableString()
    {
      var humanReadableString = new StringBuilder();

      humanReadableString.Append(base.BuildHumanReadableString());
      humanReadableString.Append(" Details: ");

      // Text is not part of this summary.
      humanReadableString.Append(" Response: " + Response.ToString());
      humanReadableString.Append(" DisconnectClient: " + DisconnectClient.ToString());

      return humanReadableString.ToString();
    }

    /// <summary>
    /// <para>EF20 messages are considered to be equal if their Response codes are the same.</para>
    /// </summary>
    public override bool Equals(object obj)
    {
      EFPasswordChangeResponseMsg other = obj as EFPasswordChangeResponseMsg;
      if (other == null)
        return false;
      // Text and DisconnectClient are ignored, so two replies with the same code but different
      // wording compare equal.
      return (this.Response == other.Response);
    }
    
    /// <summary>
    /// Hashes the response Equals compares, so two equal messages hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return Response.GetHashCode();
    }
	}
}
