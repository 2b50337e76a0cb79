namespace Selbenix.M_Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using UnityEngine;

    /// <summary>
    /// Format the response from a network callback to provide a normalized output
    /// </summary>
    public class ServerResponse
    {
        /// <summary>
        /// Is the request correctly executed and return a valid result ?
        /// </summary>
        public bool state;

        /// <summary>
        /// The NorvovelBaseClass that can be read from the Request if the return was not an array
        /// </summary>
        public NorvovelBaseClass item;

        /// <summary>
        /// A List representing a collection return. List being a standard class can't be easily read directly from JSON
        /// </summary>
        public List<NorvovelBaseClass> items;

        /// <summary>
        /// Build a failed response holding a ServerException
        /// </summary>
        /// <param name="_code">The error code.</param>
        /// <param name="_message">The error message.</param>
        public ServerResponse(ServerErrorCode _code, string _message)
        {
            this.state = false;
            this.item = new ServerException()
            {
                code = (int)_code,
                message = _message
            };
            this.items = null;
        }

        public ServerResponse(string _response, bool _state, ServerClass _type = ServerClass.Other)
        {
            this.item = null;
            this.items = null;
            this.state = _state;

            if (this.state)
            {
                switch (_type)
                {
                    case ServerClass.User:
                        this.item = new User();
                        break;
                    case ServerClass.Session:
                        this.item = new Session();
                        break;
                    case ServerClass.Device:
                        this.item = new Device();
                        break;
                    case ServerClass.Devices:
                        this.items = NorvovelMainUtility.splitJsonArray(_response, typeof(Device));
                        break;
                    case ServerClass.NorvovelApp:
                        this.item = new NorvovelApp();
                        break;
                    default:
                        this.item = null;
                        break;
                }
            } else {
                this.item = new ServerException();
            }

            if (this.item != null)
            {
              JsonUtility.FromJsonOverwrite(_response, this.item);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("{");

            sb.Append(" \"state\":");
            sb.Append(this.state);
            sb.AppendLine(",");

            sb.Append(" \"item\":");
            sb.Append(this.item != null ? this.item.ToString() : "{}");
            sb.AppendLine(",");

            sb.Append(" \"items\":");
            sb.Append(this.items != null ? string.Join(", ", this.items.Select(i => i.ToString()).ToArray()) : "[]");
            sb.AppendLine();

            sb.Append("}");
            return sb.ToString();
        }
    }
}
