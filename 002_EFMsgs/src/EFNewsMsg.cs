/*
 * Represents a news item carried as an EF23 message. One constructor reads its fields out of an
 * already parsed generic EFMsg, and ToString writes them back into the tag=value wire form. The
 * converting constructor walks the body list pair by pair: it stores known tags in fields and
 * hands unknown ones to the base class's unknown-field handling. The body text travels in tag 58
 * with its lines joined by the two-character sequence backslash-n; the constructor splits it into
 * NewsContent and ToString joins it again. Fields left null or empty are dropped from the output
 * because the base append helper skips them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using IxnoZa.Exceptions;

namespace EFMsgs
{
    public class EFNewsMsg : EFMsg
    {
        /// <summary>
        /// The type code the header must carry. The default constructor stamps it, and the
        /// converting constructor rejects any message whose type differs.
        /// </summary>
        public const String msgTypeCode = "EF23";

        private const String mdReqIDFieldCode = "mdID";
        private const String symbolFieldCode = "55";
        private const String textFieldCode = "58";
        private const String headlineFieldCode = "148";
        private const String startTimeFieldCode = "168";
        private const String ExchangeFieldCode = "StMary";
        private const String newsSourceCode = "6940";
        private const String urlLinkCode = "149";
        private const String languageCode = "1474";

        private string mdReqID = null;
        /// <summary>
        /// Unlike the string fields, this has no unset state. ToString always writes it, so an
        /// unset value goes out as DateTime's default.
        /// </summary>
        private DateTime startTime;
        private string language = null;
        private string source = null;
        private string urlLink = null;
        private string symbol = null;
        private string exchange = null;
        /// <summary>
        /// Starts null, but the default constructor always replaces it with an empty list, so
        /// ToString and BuildHumanReadableString iterate it without a null check. The setter can
        /// still put null back.
        /// </summary>
        private List<string> newsContent = null;
        private string newsHeadline = null;

        public EFNewsMsg()
            : base()
        {
            this.msgType = msgTypeCode;
            this.newsContent = new List<String>();
        }

        public EFNewsMsg(EFMsg message)
            : this()
        {
            // this() has already set msgType to the EF23 code, so this compares the incoming type
            // against that code.
            if (this.msgType != message.msgType)
            {
                throw new InvalidEFMsgException(string.Format("This EFMsg cannot be converted to {0}. Because its type does not match the expected.", message.msgType), message.ToString());
            }

            // The list is taken by reference, not copied, so afterwards this object and message
            // share one body list.
            bodyContents = message.bodyContents;
            try
            {
                // j lands on a tag on each pass; each case consumes the value with ++j, and the
                // loop's j++ then steps to the next tag. A last tag with no value makes ++j run
                // past the list and raises ArgumentOutOfRangeException, which is rewrapped below.
                for (int j = 0; j < bodyContents.Count; j++)
                {
                    switch (bodyContents[j])
                    {
                        case symbolFieldCode:
                            this.symbol = message.bodyContents[++j];
                            break;
                        case startTimeFieldCode:
                            // Invariant culture matches what ToString writes, so a round trip
                            // parses back; an unreadable date raises FormatException.
                            this.startTime = DateTime.Parse(message.bodyContents[++j], System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case textFieldCode:

                            // Splits the value on the literal two-character sequence backslash-n,
                            // not on a newline character. Trace "a\nb": the first search finds
                            // index 1, so "a" is added and previousIndex becomes 3. The next
                            // search finds nothing, so the tail "b" is added and the loop ends.
                            var fullMessage = bodyContents[++j];
                            var previousIndex = 0;
                            var currentIndex = 0;
                            var line = string.Empty;
                            var end = false;

                            while (!end)
                            {
                                currentIndex = fullMessage.IndexOf(@"\n", previousIndex);

                                // A separator sitting right at the current start is jumped over.
                                // So a leading separator adds no empty entry, and "a\n\nb" yields
                                // just "a" and "b".
                                if (currentIndex == previousIndex)
                                {
                                    previousIndex += 2;
                                    currentIndex = fullMessage.IndexOf(@"\n", previousIndex);
                                }

                                // Stops when the value is empty or ends in a separator, so "a\n"
                                // yields only "a" and an empty value adds nothing.
                                if (previousIndex >= fullMessage.Length)
                                {
                                    end = true;
                                    break;
                                }


                                // No separator anywhere, so the whole value becomes the single
                                // entry.
                                if (previousIndex == 0 && currentIndex == -1)
                                {
                                    newsContent.Add(fullMessage);
                                    end = true;
                                }
                                else if (previousIndex != 0 && currentIndex == -1)
                                {
                                    line = fullMessage.Substring(previousIndex, fullMessage.Length - previousIndex);
                                    newsContent.Add(line);

                                    end = true;
                                }
                                else
                                {
                                    line = fullMessage.Substring(previousIndex, currentIndex - previousIndex);
                                    newsContent.Add(line);

                                    // Steps past both characters of the separator.
                                    previousIndex = currentIndex + 2;
                                }
                            }
                            break;
                        case headlineFieldCode:
                            this.newsHeadline = bodyContents[++j];
                            break;
                        case newsSourceCode:
                            this.source = bodyContents[++j];
                            break;
                        case ExchangeFieldCode:
                            this.exchange = bodyContents[++j];
                            break;
                        case urlLinkCode:
                            this.urlLink = bodyContents[++j];
                            break;
                        case languageCode:
                            this.language = bodyContents[++j];
                            break;
                        case mdReqIDFieldCode:
                            this.mdReqID = bodyContents[++j];
                            break;
                        default:
                            // For an unknown tag, the base handler throws unless the
                            // flexible-format setting is on. When it is on, the handler may
                            // consult the UnknownField callback and then advances j over the
                            // value, so the loop resumes at the next tag.
                            this.OnUnknownField(ref j);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Reached when a tag has no value after it.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                // Rejections from the unknown-field handler land here and are rewrapped with the
                // message text.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg.", message.ToString());
            }
        }
        public String Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public String MdReqID
        {
            get { return mdReqID; }
            set { mdReqID = value; }
        }
        public String Exchange
        {
            get { return exchange; }
            set { exchange = value; }
        }


        public String NewsHeadline
        {
            get { return this.newsHeadline; }
            set { this.newsHeadline = value; }
        }

        public List<String> NewsContent
        {
            get { return this.newsContent; }
            set { this.newsContent = value; }
        }

        public String NewsSource
        {
            get { return this.source; }
            set { this.source = value; }
        }

        public String UrlLink
        {
            get { return this.urlLink; }
            set { this.urlLink = value; }
        }


        public String Language
        {
            get { return this.language; }
            set { this.language = value; }
        }

        public override String ToString()
        {
            StringBuilder message = new StringBuilder();
            this.AppendHeader(message);
            // Always written, even when unset; the invariant culture matches the constructor's
            // parse.
            AppendBodyField(message, startTimeFieldCode, this.startTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // AppendBodyField skips null or empty values, so unset string fields do not appear in
            // the output.
            AppendBodyField(message, mdReqIDFieldCode, this.mdReqID);
            AppendBodyField(message, newsSourceCode, this.source);
            AppendBodyField(message, urlLinkCode, this.urlLink);
            AppendBodyField(message, headlineFieldCode, this.newsHeadline);
            AppendBodyField(message, symbolFieldCode, this.symbol);
            AppendBodyField(message, ExchangeFieldCode, this.exchange);
            AppendBodyField(message, languageCode, this.language);
            // Lines are rejoined with the literal backslash-n because a real '\n' marks the
            // boundary between messages in the stream. An empty list gives an empty string, so no
            // text field is written.
            StringBuilder sbNewsText = new StringBuilder(); // kludge, don't kill line feeds in text because news box is not populated if we do
            for (int i = 0; i < this.newsContent.Count; ++i)
            {
                if (i != 0)
                    sbNewsText.Append(@"\n");
                sbNewsText.Append(this.newsContent[i]);
            }
            AppendBodyField(message, textFieldCode, sbNewsText.ToString());
            return message.ToString();
        }

        public override String BuildHumanReadableString()
        {
            StringBuilder message = new StringBuilder();
            message.Append(base.BuildHumanReadableString());
            // This DateTime.ToString uses the current culture, unlike the invariant form used on
            // the wire.
            message.Append(" StartTime=" + StartTime.ToString());
            message.Append(" MdReqID=" + MdReqID);
            message.Append(" NewsSource=" + NewsSource);
            message.Append(" Url=" + UrlLink);
            message.Append(" Headline=" + NewsHeadline);
            message.Append(" Symbol=" + Symbol);
            message.Append(" Exchange=" + Exchange);
            message.Append(" Language=" + Language);
            message.Append(" NewsContent=");
            // Joined the same way as in ToString, so the readable form shows backslash-n between
            // lines.
            for (int i = 0; i < NewsContent.Count; ++i)
            {
                if (i != 0)
                    message.Append(@"\n");
                message.Append(NewsContent[i]);
            }
            return message.ToString();
        }
    }
}
