/*
 * Sends point-of-sale sync requests over RabbitMQ as blocking request/reply calls. RMQAPI wraps an
 * order, a batch of orders or a product set in an envelope with a service id and a message type,
 * serializes it with Newtonsoft, and hands it to a new RPCClient. The client's Call publishes the
 * request and waits for the matching reply, which is then parsed with System.Text.Json into a
 * ResponseModel. Each sync opens and closes its own connection, and any exception along that path
 * becomes a status 500 response.
 */
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Framing;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Dralaza.Pos.Web.MessageBroker
{
    public class RMQAPI
    {
        private readonly PosConfig _posConfig;
        public RMQAPI(PosConfig posConfig)
        {
            _posConfig = posConfig;
        }
        /// <summary>
        /// Returns the server's ResponseModel for one order. An exception anywhere from opening the
        /// connection to parsing the reply, including a broker shutdown raised by Call, yields
        /// StatusCode 500 with type SALE instead.
        /// </summary>
        public ResponseModel SyncOrder(OrderSyncModel orderSyncModel)
        {
            try
            {
                var reqMsgObject = new
                {
                    ServiceId = 200,
                    RequestType = MessageType.SALE,
                    Data = orderSyncModel,
                    From = "",
                    To = ""
                };
                // PreserveReferencesHandling.Objects makes Newtonsoft write a $id on each object
                // and a $ref for an object it meets again, so an object shared within the graph is
                // written once.
                var requestMsg = Newtonsoft.Json.JsonConvert.SerializeObject(reqMsgObject, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
                {
                    PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects
                });
                var rpcClient = new RPCClient(_posConfig);
                var response = rpcClient.Call(requestMsg);
                // The client is closed right after the reply is read; if Call throws, this line is
                // skipped and the client's timer closes the connection later.
                rpcClient.Close();
                ResponseModel responseModel = JsonSerializer.Deserialize<ResponseModel>(response);
                return responseModel;
            }
            catch
            {
                return new ResponseModel
                {
                    StatusCode = 500,
                    Type = MessageType.SALE
                };
            }
        }
        /// <summary>
        /// Follows the same flow as SyncOrder, but the whole sequence goes as one BATCHSALES
        /// message and gets one response for the batch.
        /// </summary>
        public ResponseModel SyncOrders(IEnumerable<OrderSyncModel> orderSyncModel)
        {
            try
            {
                var reqMsgObject = new
                {
                    ServiceId = 200,
                    RequestType = MessageType.BATCHSALES,
                    Data = orderSyncModel,
                    From = "",
                    To = ""
                };
                var requestMsg = Newtonsoft.Json.JsonConvert.SerializeObject(reqMsgObject, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
                {
                    PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects
                });
                var rpcClient = new RPCClient(_posConfig);
                var response = rpcClient.Call(requestMsg);
                rpcClient.Close();
                ResponseModel responseModel = JsonSerializer.Deserialize<ResponseModel>(response);
                return responseModel;
            }
            catch
            {
                return new ResponseModel
                {
                    StatusCode = 500,
                    Type = MessageType.SALE
                };
            }
        }
        /// <summary>
        /// Sends the product set as a BATCHARTICLES message; on failure the 500 response carries
        /// that type.
        /// </summary>
        public ResponseModel SyncArticles(ProductSyncModel productSyncModel)
        {
            try
            {
                var reqMsgObject = new
                {
                    ServiceId = 200,
                    RequestType = MessageType.BATCHARTICLES,
                    Data = productSyncModel,
                    From = "",
                    To = ""
                };
                var requestMsg = Newtonsoft.Json.JsonConvert.SerializeObject(reqMsgObject, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
                {
                    PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects
                });
                var rpcClient = new RPCClient(_posConfig);
                var response = rpcClient.Call(requestMsg);
                rpcClient.Close();
                ResponseModel responseModel = JsonSerializer.Deserialize<ResponseModel>(response);
                return responseModel;
            }
            catch
            {
                return new ResponseModel
                {
                    StatusCode = 500,
                    Type = MessageType.BATCHARTICLES,
                };
            }
        }
    }
    /// <summary>
    /// Holds one connection, one channel and one server-named reply queue per instance, plus a
    /// timer that closes them on its second tick.
    /// </summary>
    public class RPCClient : IDisposable
    {
        private readonly IConnection connection;
        private readonly PosConfig _posConfig;
        private readonly IModel channel;
        private readonly string replyQueueName;
        private readonly EventingBasicConsumer consumer;
        private System.Timers.Timer timer { get; set; }
        /// <summary>
        /// The timer's first tick sets this flag, so only a later tick closes the client.
        /// </summary>
        bool firstTime = false;

        public RPCClient(PosConfig posConfig)
        {
            _posConfig = posConfig;
            timer = new System.Timers.Timer();
            // With a 60000 ms interval, the first tick at about 60 s only sets firstTime, and the
            // second at about 120 s closes the connection and stops the timer.
            timer.Interval = 60000;
            timer.Elapsed  += Timer_Elapsed;
            timer.Start();
            var factory = new ConnectionFactory() { HostName = _posConfig.RHost };
            factory.UserName = string.Format("{0}{1}{2}", "RMQ_", "USER_", "PLACEHOLDER");
            factory.Password = string.Format("{0}{2}{1}", "RMQ_", "PLACEHOLDER", "PASSWORD_");
            factory.VirtualHost = string.Format("{0}{1}{2}", "sync", ".", "channel.prod");
            // The device id is passed as the client-provided connection name, which lets the
            // broker show which device opened each connection.
            this.connection = factory.CreateConnection(_posConfig.DeviceId);
            this.channel = connection.CreateModel();
            // QueueDeclare with no arguments has the broker create a uniquely named, exclusive,
            // auto-deleting queue that serves as this client's reply address.
            this.replyQueueName = channel.QueueDeclare().QueueName;
            this.consumer = new EventingBasicConsumer(channel);
        }
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (firstTime)
            {
                try
                {
                    Close();
                    timer.Stop();
                    timer.Dispose();
                }
                catch { }
            }
            firstTime = true;
        }
        /// <summary>
        /// Publishes the message and blocks the calling thread until a reply with the same
        /// correlation id arrives or the consumer shuts down. It returns the reply body decoded as
        /// UTF-8 and sets no timeout of its own.
        /// </summary>
        public string Call(string message)
        {
            var tcs = new TaskCompletionSource<string>();
            Task<string> Result = tcs.Task;
            var correlationId = System.Guid.NewGuid().ToString();
            var props      = channel.CreateBasicProperties();
            props.CorrelationId = correlationId;
            props.ReplyTo       = replyQueueName;
            EventHandler<BasicDeliverEventArgs> handler = null;
            handler = (model, ea) =>
            {
                // Replies with other correlation ids are ignored. The matching reply detaches the
                // handler, so the result is set only once.
                if (ea.BasicProperties.CorrelationId == correlationId)
                {
                    this.consumer.Received -= handler;

                    var body = ea.Body.ToArray();
                    var response = Encoding.UTF8.GetString(body);
                    tcs.SetResult(response);
                }
            };
            this.consumer.Received += handler;
            // When the consumer shuts down, the task faults, so Result below throws an
            // AggregateException instead of waiting.
            this.consumer.Shutdown += (model, ea) => tcs.TrySetException(new InvalidOperationException(ea.ReplyText));
            var messageBytes = Encoding.UTF8.GetBytes(message);
            var queueName = string.Format("{0}{1}{2}", "rpc", "_", "sync");
            channel.BasicPublish("", queueName, props, messageBytes);
            // Consuming starts only after publishing, so a reply that arrives first waits in the
            // reply queue. With autoAck true, each reply is removed from the queue on delivery.
            channel.BasicConsume(consumer: consumer, queue: replyQueueName, autoAck: true);
            return Result.Result;
        }
        /// <summary>
        /// Closes the channel and then the connection, swallowing any exception, so a second close
        /// from the timer or Dispose does not throw.
        /// </summary>
        public void Close()
        {
            try
            {
                if(channel != null)
                {
                    channel.Close();
                    connection.Close();
                }

            }
            catch { }
        }
        public void Dispose() => Close();
        private bool isDebug()
        {
            return true;
        }
    }
}
