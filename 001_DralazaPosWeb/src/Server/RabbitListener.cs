/*
 * Serves RPC requests arriving on the RabbitMQ queue "rpc_queue". Each message is JSON naming an
 * endpoint, a method, a header array and a body. The handler either acts on control headers
 * through ISyncService and ConfigHelper, or forwards the request over HTTP to the back end, then
 * publishes a ResponseDTO as JSON to the message's ReplyTo queue with the same CorrelationId. The
 * constructor connects and calls Register; if any of that throws, a timer retries every 10 seconds
 * until a connection, a channel and a registration all exist.
 */
using RabbitMQ.Client;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Tiny.RestClient;

using RabbitMQ.Client.Events;
using Dralaza.Pos.Services.Contracts;
using Newtonsoft.Json;
using System.Timers;
using Newtonsoft.Json.Linq;
using Dralaza.Pos.Web.Server.DTO;
using Dralaza.Pos.Web.Helpers;

namespace Dralaza.Pos.Web.Server
{
    public class RabbitListener : IRabbitListener
    {
        private readonly ISyncService _syncService;
        /// <summary>
        /// One HTTP client built once per listener and based at ConfigHelper.BackEndHost; every
        /// forwarded request's endpoint is resolved against it.
        /// </summary>
        private TinyRestClient client = new TinyRestClient(new HttpClient(), ConfigHelper.BackEndHost);
        /// <summary>
        /// Reply JSON writes dates with six fractional-second digits and no offset.
        /// </summary>
        private JsonSerializerSettings settings = new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd'T'HH:mm:ss.ffffff" };

        /// <summary>
        /// Set true only at the end of a successful Register; the retry timer uses it to skip
        /// registering twice.
        /// </summary>
        public bool Registered { get; set; }
        private ConnectionFactory factory { get; set; }
        private IConnection connection { get; set; }
        private IModel channel { get; set; }


        /// <summary>
        /// Exists only while the first connect has failed; set to null once a retry succeeds.
        /// </summary>
        System.Timers.Timer timer;
        public RabbitListener(ISyncService syncService)
        {
            try
            {
                _syncService = syncService;
                // Automatic and topology recovery let the client reconnect and redeclare the queue
                // and consumer after a dropped connection. The 20-second heartbeat detects a dead
                // link, and DispatchConsumersAsync must be true for the AsyncEventingBasicConsumer
                // used in Register.
                factory = new ConnectionFactory()
                {
                    HostName = ConfigHelper.RMQServerHost,
                    AutomaticRecoveryEnabled = true,
                    UserName = ConfigHelper.RMQUsername,
                    VirtualHost = ConfigHelper.RMQHost,
                    Password = ConfigHelper.RMQPassword,
                    RequestedHeartbeat = TimeSpan.FromSeconds(20),
                    TopologyRecoveryEnabled = true,
                    UseBackgroundThreadsForIO = true,
                    DispatchConsumersAsync = true
                };
                // The device id is passed as the connection's client-provided name.
                connection = factory.CreateConnection(ConfigHelper.DeviceId);
                channel = connection.CreateModel();
                Register();
            }
            catch
            {
                // Any failure in connecting, opening the channel or registering lands here and
                // starts a 10-second retry timer.
                timer = new System.Timers.Timer(10000);
                timer.Elapsed += Timer_Elapsed;
                timer.Start();

            }

        }


        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Pushes the next tick far away (Int32.MaxValue ms, about 24.8 days) so a slow connect
            // cannot overlap with another tick; success stops the timer and failure restores 10
            // seconds.
            timer.Interval = Int32.MaxValue;
            try
            {
                // Each step runs only if still missing, so a retry resumes where the last attempt
                // failed: if the connection worked but the channel failed, the next tick only
                // opens a channel.
                if (connection == null)
                {
                    connection = factory.CreateConnection(ConfigHelper.DeviceId);
                }
                if (channel == null)
                {
                    channel = connection.CreateModel();
                }
                if (!Registered)
                {
                    Register();
                }
                // All three exist now, so the timer is stopped, disposed and dropped.
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
            catch
            {
                timer.Interval = 10000;
            }
        }


        public void Register()
        {
            // Non-durable and auto-delete: the queue does not survive a broker restart and is
            // removed when its last consumer goes, and recovery declares it again.
            channel.QueueDeclare(queue: "rpc_queue",
                                     durable: false,
                                     exclusive: false,
                                     autoDelete: true,
                                     arguments: null);
            // The broker sends this consumer at most 100 unacknowledged messages at a time;
            // prefetchSize 0 sets no byte limit and global false applies the limit per consumer.
            channel.BasicQos(prefetchSize: 0, prefetchCount: (ushort)100,
                             global: false);

            var consumer = new AsyncEventingBasicConsumer(channel);
            // autoAck false means each message stays unacknowledged until the handler calls
            // BasicAck.
            channel.BasicConsume(queue: "rpc_queue",
                                 autoAck: false,
                                 consumer: consumer);
            consumer.Received += async (model, ea) =>
            {
                // The body is copied into an array before any await, so later steps do not depend
                // on the delivery buffer.
                byte[] body = ea.Body.ToArray();
                IBasicProperties props = ea.BasicProperties;
                var replyProps = channel.CreateBasicProperties();
                // The caller matches a reply to its request by CorrelationId, so it is copied
                // unchanged.
                replyProps.CorrelationId = props.CorrelationId;
                try
                {
                    try
                    {
                        // Parse, handle, serialize and publish to ReplyTo through the default
                        // exchange, which routes by queue name. Any failure in this block is
                        // swallowed, so a message that is not valid JSON gets no reply but is
                        // still acknowledged below.
                        JObject jsonObject = JObject.Parse(Encoding.UTF8.GetString(body));
                        var result = await GetResultAsync(jsonObject);
                        byte[] responseBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result, settings));
                        channel.BasicPublish(exchange: "",
                            routingKey: props.ReplyTo,
                            basicProperties: replyProps,
                            body: responseBytes);
                    }
                    catch { }

                    try
                    {
                        // multiple: true also acknowledges every earlier unacknowledged delivery
                        // on this channel, not just this one.
                        channel.BasicAck(deliveryTag: ea.DeliveryTag, multiple: true);
                    }
                    catch { }


                }
                catch (Exception ex)
                {
                    try
                    {
                        ResponseDTO responseDTO = new ResponseDTO
                        {
                            StatusCode = 500,
                            Response = null,
                            Error = JsonConvert.DeserializeObject("{\"message\":\"" + ex.Message + "\"}")

                        };

                        string std = Newtonsoft.Json.JsonConvert.SerializeObject(responseDTO, settings);
                        byte[] responseBytes = Encoding.UTF8.GetBytes(std);
                        channel.BasicPublish(exchange: "",
                            routingKey: props.ReplyTo,
                            basicProperties: replyProps,
                            body: responseBytes);
                    }
                    catch { }
                    try
                    {
                        channel.BasicAck(deliveryTag: ea.DeliveryTag, multiple: true);
                    }
                    catch { }



                }
                await Task.Yield();
            };
            // Registration succeeded; the flag is set last so a throw anywhere above leaves it
            // false for the retry timer.
            Console.WriteLine("Awaiting RPC requests");
            Registered = true;

        }

        public void Deregister()
        {

            // Closing the connection also closes the channel opened on it, which stops the
            // consumer.
            connection.Close(); ;
        }


        private async Task<ResponseDTO> GetResultAsync(JObject jsonObject)
        {
            try
            {
                // A request with no endpoint or method makes GetValue return null and ToString
                // throw; the outer catch then returns a 500 whose Error is the exception message
                // and whose ETag is null.
                var endpoint = jsonObject.GetValue("endpoint").ToString();
                var headerContainer = jsonObject.GetValue("header");
                var etag = "";
                var method = GetMethod(jsonObject.GetValue("method").ToString());
                var req = client.NewRequest(method, endpoint);
                bool syn = false;
                bool syna = false;
                bool rmlic = false;
                bool syc = false;
                DateTime? from = null;
                DateTime? to = null;
                if (headerContainer != null)
                {
                    foreach (var header in headerContainer.Children())
                    {
                        // Header keys are compared in lowercase, so "SyncSales" matches
                        // "syncsales". An If-None-Match header is the only one kept off the
                        // forwarded request; every other header, the control ones included, is
                        // copied onto it.
                        if (header["key"].ToString().ToLower().Equals("if-none-match"))
                        {
                            etag = header["key"].ToString();
                        }
                        else
                        {
                            req.AddHeader(header["key"].ToString(), header["value"].ToString());
                        }
                        if (header["key"].ToString().ToLower().Equals("syncsales"))
                        {
                            syn = true;
                        }
                        if (header["key"].ToString().ToLower().Equals("syncallproducts"))
                        {
                            syna = true;
                        }
                        if (header["key"].ToString().ToLower().Equals("rmlic"))
                        {
                            rmlic = true;
                        }
                        // from and to are parsed with DateTime.Parse; a value that fails to parse
                        // is ignored and the bound stays null.
                        if (header["key"].ToString().ToLower().Equals("from"))
                        {
                            try
                            {
                                from = DateTime.Parse(header["value"].ToString());
                            }
                            catch
                            {

                            }
                        }
                        if (header["key"].ToString().ToLower().Equals("to"))
                        {
                            try
                            {
                                to = DateTime.Parse(header["value"].ToString());
                            }
                            catch
                            {

                            }
                        }
                        // A "data" header switches the request to a paged data read through
                        // ISyncService.
                        if (header["key"].ToString().ToLower().Equals("data"))
                        {
                            try
                            {
                                syc = true;
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                // Control headers are checked in a fixed order: rmlic, then syncsales, then
                // syncallproducts, then data, and the first one present decides the reply. If a
                // request carries both syncsales and rmlic, only the licence deletion runs.
                if (rmlic)
                {
                    // Deleting the licence is not wrapped in its own try, so an exception here
                    // reaches the outer catch and returns a 500 with no ETag.
                    if (!ConfigHelper.DeleteLic())
                    {
                        return new ResponseDTO
                        {
                            StatusCode = 500,
                            Response = null,
                            Error = null,
                            ETag = Guid.NewGuid().ToString()
                        };
                    }
                    else
                    {
                        return new ResponseDTO
                        {
                            StatusCode = 200,
                            Response = "{}",
                            Error = null,
                            ETag = Guid.NewGuid().ToString()
                        };
                    }
                }

                if (syn)
                {
                    try
                    {
                        // from and to may be null when their headers were missing or unparsable;
                        // they are passed on as they are with the organisational unit and tenant
                        // ids.
                        if (!_syncService.SyncOrders(from, to, ConfigHelper.OrganizationalUnitId, ConfigHelper.TenantId))
                        {
                            return new ResponseDTO
                            {
                                StatusCode = 500,
                                Response = null,
                                Error = null,
                                ETag = Guid.NewGuid().ToString()
                            };
                        }
                        else
                        {
                            return new ResponseDTO
                            {
                                StatusCode = 200,
                                Response = "{}",
                                Error = null,
                                ETag = Guid.NewGuid().ToString()
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResponseDTO
                        {
                            StatusCode = 500,
                            Response = "{}",
                            Error = ex.Message,
                            ETag = Guid.NewGuid().ToString()
                        };
                    }
                }

                if (syna)
                {
                    try
                    {
                        if (!_syncService.SyncAllProducts())
                        {
                            return new ResponseDTO
                            {
                                StatusCode = 500,
                                Response = null,
                                Error = null,
                                ETag = Guid.NewGuid().ToString()
                            };
                        }
                        else
                        {
                            return new ResponseDTO
                            {
                                StatusCode = 200,
                                Response = "{}",
                                Error = null,
                                ETag = Guid.NewGuid().ToString()
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResponseDTO
                        {
                            StatusCode = 500,
                            Response = "{}",
                            Error = ex.Message,
                            ETag = Guid.NewGuid().ToString()
                        };
                    }
                }

                if (syc)
                {
                    try
                    {
                        // Reads data as a string and page and pageSize as integers from the body;
                        // a missing field throws and gives the 500 below. The result is serialized
                        // to a JSON string placed in Response, so the reply contains JSON inside a
                        // string.
                        var body = jsonObject.GetValue("body");
                        ResponseDTO r = new ResponseDTO
                        {
                            StatusCode = 200,
                            Response = JsonConvert.SerializeObject(_syncService.Data(body["data"].Value<string>(), body["page"].Value<int>(), body["pageSize"].Value<int>()), settings),
                            Error = "",
                            ETag = Guid.NewGuid().ToString()
                        };
                        return r;
                    }
                    catch (Exception ex)
                    {
                        return new ResponseDTO
                        {
                            StatusCode = 500,
                            Response = "{}",
                            Error = ex.Message,
                            ETag = Guid.NewGuid().ToString()
                        };
                    }
                }
                if (jsonObject.GetValue("body") != null)
                {
                    // A body is attached only for methods other than GET, so a GET request's body
                    // is dropped.
                    if (method != HttpMethod.Get)
                    {
                        JToken body = jsonObject.GetValue("body");
                        req.AddContent(body);
                    }
                }
                var result = await req.ExecuteAsHttpResponseMessageAsync();
                // On success the back end's body goes into Response; otherwise it goes into Error.
                // Both are strings, so the reply embeds the back end's JSON as text.
                return new ResponseDTO
                {
                    StatusCode = (int)result.StatusCode,
                    Response = result.IsSuccessStatusCode ? await result.Content.ReadAsStringAsync() : null,
                    Error = result.IsSuccessStatusCode ? null : await result.Content.ReadAsStringAsync(),
                    ETag = Guid.NewGuid().ToString()
                };
            }
            catch (Exception ex)
            {
                return await Task.FromResult(new ResponseDTO { StatusCode = 500, Response = null, Error = ex.Message });
            }
        }

        private HttpMethod GetMethod(string Method)
        {
            // Matching ignores case, and anything other than POST, PUT or DELETE, including PATCH
            // and HEAD, becomes GET; for example "patch" is forwarded as GET.
            switch (Method.ToUpper())
            {
                case "POST":
                    {
                        return HttpMethod.Post;
                    }
                case "PUT":
                    {
                        return HttpMethod.Put;
                    }
                case "DELETE":
                    {
                        return new HttpMethod("DELETE");
                    }
                default:
                    {
                        return HttpMethod.Get;
                    }
            }

        }
    }
}
