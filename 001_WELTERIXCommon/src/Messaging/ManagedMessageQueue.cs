/*
 * Wraps a System.Messaging queue so callers can send and receive messages, with optional
 * transactions and a callback that decides whether each one is kept. The constructor resolves the
 * path. A path starting with "." is rewritten to this machine's name, and the local queue is
 * created, or recreated when its transactional setting differs. Any other path is opened in Send
 * access mode. Each send or receive locks the wrapped queue, records LastMessageTime and then
 * calls the handler; in transactional mode a true result commits and a false result aborts. After
 * Dispose, every send or receive throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Collections;

namespace WELTERIX.Common.Messaging
{
    /// <summary>
    /// The received message handler
    /// </summary>
    /// <param name="message">message</param>
    /// <returns>true : can commited</returns>
    public delegate bool MessageReceivedHandler(Message message);
    /// <summary>
    /// The sent message handler
    /// </summary>
    /// <param name="messageContent">message content</param>
    /// <param name="messageLabel">message label</param>
    /// <returns>true : can commited</returns>
    public delegate bool MessageSentHandler(object messageContent, string messageLabel);

    /// <summary>
    /// 受管的消息佇列
    /// </summary>
    public class ManagedMessageQueue
    {
        /// <summary>
        /// 佇列參考目錄
        /// </summary>
        public string Path { get; private set; }
        /// <summary>
        /// 是否為事務性訊息
        /// </summary>
        public bool Transactional { get; private set; }
        /// <summary>
        /// 此佇列訊息的格式
        /// </summary>
        public MessageFormat Format { get; private set; }
        
        /// <summary>
        /// 上次收到訊息的時間
        /// </summary>
        public DateTime LastMessageTime { get { return lastMessageTime; } }
        /// <summary>
        /// Starts at MinValue and is set to local DateTime.Now right after each Send or Receive
        /// call, before the handler runs, so it also moves when the handler then rejects the
        /// message.
        /// </summary>
        DateTime lastMessageTime;
        /// <summary>
        /// 判斷訊息逾時的參考時間
        /// </summary>
        public DateTime ReferenceTime { get { return referenceTime; } set { referenceTime = value; } }        
        /// <summary>
        /// Set to MinValue by the constructor and otherwise changed only through the property
        /// setter.
        /// </summary>
        DateTime referenceTime;
        /// <summary>
        /// The wrapped queue, also used as the lock object for every operation; it is null after
        /// Dispose, and each public send or receive checks that to throw ObjectDisposedException.
        /// </summary>
        private MessageQueue mqQueue;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="queuePath">path</param>
        /// <param name="transacional"></param>
        /// <param name="format"></param>
        public ManagedMessageQueue(string queuePath, bool transacional, MessageFormat format)
        {
            lastMessageTime = DateTime.MinValue;
            referenceTime = DateTime.MinValue;
            //賦值            
            this.Path = queuePath;
            this.Transactional = transacional;
            this.Format = format;

            //處理路徑，正規化使用本機的情況
            if (queuePath.StartsWith("."))
            {   //取得本機的實際名稱，加以存放-----
                // Substring(1) drops only the leading dot: with machine name HOST1,
                // ".\private$\orders" becomes "HOST1\private$\orders".
                Path = System.Environment.MachineName + Path.Substring(1);
                if (!MessageQueue.Exists(Path))
                {   //建立本機私人的運用此名稱的佇列                    
                    // Created with the requested transactional flag, and labelled with the
                    // resolved path.
                    mqQueue = MessageQueue.Create(Path, transacional);
                    //label為電腦端口號(TCP開頭端口或名稱)-private$-佇列名稱
                    mqQueue.Label = Path;
                }
                else
                {   //本機已有此一佇列
                    mqQueue = new MessageQueue(Path);
                    //檢查佇列的事務性
                    if (mqQueue.Transactional != transacional)
                    {   //庫存可恢復性類型與給定類型不同，替換之------
                        // A queue's transactional setting is fixed when it is created, so the
                        // existing queue is deleted and created again; any messages it held are
                        // lost with it.
                        MessageQueue.Delete(Path);
                        mqQueue = MessageQueue.Create(Path, transacional);
                        //label為電腦端口號(TCP開頭端口或名稱)-private$-佇列名稱
                        mqQueue.Label = Path;
                    }
                }
            }
            else
            {
                // No existence check or creation is done for non-local paths, such as the
                // FormatName strings built by CalculateQueuePath.
                mqQueue = new MessageQueue(Path, QueueAccessMode.Send);
            }
            //設定訊息格式
            mqQueue.Formatter = GetFormatter(Format);
        }        
        /// <summary>
        /// 釋放資源
        /// </summary>
        public void Dispose()
        {
            // A second call finds null and does nothing; the lock waits for any operation holding
            // the same queue object to finish.
            if (mqQueue != null)
                lock (mqQueue) { mqQueue.Dispose(); mqQueue = null; }
        }
        /// <summary>
        /// 庫存是否存在
        /// </summary>
        /// <returns></returns>
        public bool Exists()
        {
            return MessageQueue.Exists(Path);
        }
        /// <summary>
        /// 接收一筆訊息
        /// </summary>
        /// <param name="receivedHandler"></param>
        /// <returns></returns>
        public bool ReceiveNextMessage(MessageReceivedHandler receivedHandler)
        {
            MessageQueueTransaction mqt = null;
            Message m = null;
            if (mqQueue == null)
                throw new ObjectDisposedException("Queue was disposed. Can't receive message.");
            try
            {
                lock (mqQueue)
                {
                    if (Transactional == true)
                    {
                        mqt = new MessageQueueTransaction();
                        mqt.Begin();
                        // TimeSpan.Zero means no waiting: on an empty queue Receive throws a
                        // MessageQueueException, which the catch rethrows after aborting, so an
                        // empty queue surfaces as an exception rather than false.
                        m = mqQueue.Receive(TimeSpan.Zero, mqt);
                    }
                    else
                        m = mqQueue.Receive(TimeSpan.Zero);

                    lastMessageTime = DateTime.Now;

                    // A null handler counts as acceptance. In non-transactional mode the message
                    // is already removed, so the method returns true whatever the handler says.
                    bool ok = (receivedHandler != null) ? receivedHandler(m) : true;

                    if (Transactional == true)
                    {
                        if (ok == true)
                        {
                            mqt.Commit();
                            return true;
                        }
                        else
                        {
                            mqt.Abort();
                            return false;
                        }
                    }
                    else
                        return true;
                }
            }
            catch (Exception xx)
            {
                // Aborting puts the received message back on the queue when the handler throws.
                if (mqt != null)
                    mqt.Abort();
                throw xx;
            }
            finally
            {
                // Runs on every path, including the returns inside the lock, so the message and
                // transaction are always disposed.
                if (m != null)
                {
                    m.Dispose();
                    m = null;
                }
                if (mqt != null)
                {
                    mqt.Dispose();
                    mqt = null;
                }
            }

        }
        /// <summary>
        /// 接收所有訊息
        /// </summary>
        /// <param name="receivedHandler"></param>
        /// <returns></returns>
        public int ReceiveMessages(MessageReceivedHandler receivedHandler)
        {
            // Counts only messages that were committed, or simply removed in non-transactional
            // mode.
            int count = 0;
            MessageQueueTransaction mqt = null;
            MessageEnumerator messages = null;
            Message m = null;
            if (mqQueue == null)
                throw new ObjectDisposedException("Queue was disposed. Can't receive message.");
            try
            {
                lock (mqQueue)
                {
                    // An empty queue makes the first MoveNext return false, so the method returns
                    // 0.
                    messages = mqQueue.GetMessageEnumerator2();

                    while (messages.MoveNext() == true)
                    {
                        if (Transactional == true)
                        {
                            // A fresh transaction per message means each commit or abort covers
                            // exactly one message.
                            mqt = new MessageQueueTransaction();
                            mqt.Begin();
                        }

                        //via the transaction, remove the message from MSMQ
                        if (mqt != null)
                            m = messages.RemoveCurrent(mqt);
                        else
                            m = messages.RemoveCurrent();

                        // Gives the removed message the same formatter the constructor gave the
                        // queue, for the handler's use.
                        m.Formatter = GetFormatter(Format);
                        //return to the front so the loop's MoveNext reaches the next message in the queue
                        messages.Reset();

                        lastMessageTime = DateTime.Now;

                        // A null handler accepts every message.
                        bool ok = (receivedHandler != null) ? receivedHandler(m) : true;

                        if (Transactional == true)
                        {
                            if (ok == true)
                            {
                                mqt.Commit();
                                count++;
                            }
                            else
                            {
                                mqt.Abort();
                                // Rejection aborts this message's transaction, putting it back,
                                // and stops the loop; count keeps only the messages committed
                                // before it.
                                break;
                            }
                            // Nulling the committed transaction keeps the catch and finally from
                            // aborting or disposing it a second time.
                            mqt.Dispose(); mqt = null;
                        }
                        else
                            count++;

                        m.Dispose();
                        m = null;
                    }
                    // Example: with three messages and a handler that accepts two and rejects the
                    // third, transactional mode returns 2; non-transactional mode removes all
                    // three and returns 3.
                    return count;
                }
            }
            catch (Exception xx)
            {
                // Only the transaction of the message being handled when the exception occurred is
                // aborted; earlier commits stand.
                if (mqt != null)
                    mqt.Abort();
                throw xx;
            }
            finally
            {
                if (m != null)
                {
                    m.Dispose();
                    m = null;
                }
                if (mqt != null)
                {
                    mqt.Dispose();
                    mqt = null;
                }
                // The enumerator is disposed last, after any message and transaction left over
                // from a break or an exception.
                if (messages != null)
                {
                    messages.Dispose();
                    messages = null;
                }
            }
        }
        /// <summary>
        /// 傳送一筆訊息
        /// </summary>
        /// <param name="messageContent"></param>
        /// <param name="sentHandler"></param>
        /// <returns></returns>
        public bool SendMessage(object messageContent, MessageSentHandler sentHandler)
        {
            // Each call gets a new GUID string as its label.
            return SendMessage(messageContent, Guid.NewGuid().ToString(), sentHandler);
        }
        /// <summary>
        /// 傳送一筆訊息
        /// </summary>
        /// <param name="messageContent"></param>
        /// <param name="messageLabel"></param>
        /// <param name="sentHandler"></param>
        /// <returns></returns>
        public bool SendMessage(object messageContent, string messageLabel, MessageSentHandler sentHandler)
        {
            MessageQueueTransaction mqt = null;            
            if (mqQueue == null)
                throw new ObjectDisposedException("Queue was disposed. Can't send message.");

            try
            {
                lock (mqQueue)
                {
                    if (Transactional == true)
                    {
                        mqt = new MessageQueueTransaction();
                        mqt.Begin();
                        // In a transaction the sent message is not delivered until Commit, so the
                        // handler below can still cancel it.
                        mqQueue.Send(messageContent, messageLabel, mqt);
                    }
                    else
                        mqQueue.Send(messageContent, messageLabel);

                    lastMessageTime = DateTime.Now;
                    
                    // The handler runs after the send; false aborts a transactional send so
                    // nothing is delivered. In non-transactional mode, false is still returned
                    // although the message has already gone.
                    bool ok = (sentHandler != null) ? sentHandler(messageContent, messageLabel) : true;
                    if (Transactional == true)
                    {
                        if (ok == true)
                            mqt.Commit();
                        else
                            mqt.Abort();
                    }

                    return ok;
                }
            }
            catch (Exception xx)
            {
                // Only a transaction still pending is aborted, so one that was already committed
                // or aborted is left as it is.
                if (mqt != null && mqt.Status == MessageQueueTransactionStatus.Pending)
                    mqt.Abort();

                throw xx;
            }
            finally
            {                
                if (mqt != null)
                {
                    mqt.Dispose();
                    mqt = null;
                }
            }
        }
        /// <summary>
        /// 計算此訊息庫存路徑
        /// </summary>
        /// <param name="computerIP"></param>
        /// <param name="queueName"></param>
        /// <returns></returns>
        public static string CalculateQueuePath(string computerIP, string queueName)
        {
            if (computerIP.Equals("."))
                return Environment.MachineName + "\\private$\\" + queueName;
            else
                return "FormatName:Direct=TCP:" + computerIP + "\\private$\\" + queueName;
        }
        
        /// <summary>
        /// 取得訊息格式的訊息
        /// </summary>
        public static IMessageFormatter GetFormatter(MessageFormat format)
        {
            //利用訊息格式來決定如何轉換訊息實體
            switch (format)
            {
                case MessageFormat.ActiveX:
                    return new ActiveXMessageFormatter();
                case MessageFormat.Binary:
                    return new BinaryMessageFormatter();
                case MessageFormat.Xml:
                    // String is the only target type listed, so message bodies are read back only
                    // as strings.
                    return new XmlMessageFormatter(new Type[] { typeof(string) });
                default:
                    // Any other format yields null, which the constructor and ReceiveMessages
                    // assign as the formatter.
                    return null;
            }
        }        
    }
}
