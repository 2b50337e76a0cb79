/*
 * Sends HTTP requests to the backend as Unity coroutines and reports each outcome through a
 * callback. simpleRequest turns a string dictionary into either path segments for GET or a flat
 * JSON object for POST/PUT, then hands off to jsonRequest. jsonRequest sets headers, timeout and
 * body, waits for the reply, optionally logs it and maps the status code to a ServerResponse.
 * Nothing is sent until the caller runs the returned enumerator, for example with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Selbenix.M_Server{
    public static class ServerUtility {
        public static IEnumerator jsonRequest(string _url, ServerRequestMethod _method, ServerClass _itemType, Action<ServerResponse> _callback, string _jsonParameters = "", string _token = "") {
			using (var request = new UnityEngine.Networking.UnityWebRequest(_url, _method.ToString())) {
                // Headers:
                // Content-Type: application/json
                //            X-Token: <token> (optional)
                request.SetRequestHeader("Content-Type", "application/json");
                request.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
                request.timeout = ServerConfiguration.SERVER_REQUEST_GET_TIMEOUT;
                       
				if (!string.IsNullOrEmpty(_token)){
					request.SetRequestHeader("X-Token", _token);
				}

                // A body is attached only for POST or PUT with non-empty JSON. Other methods send
                // no body, although _jsonParameters still appears in the log.
                if (_method == ServerRequestMethod.POST || _method == ServerRequestMethod.PUT) {
                    if (!string.IsNullOrEmpty(_jsonParameters)) {
                        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(_jsonParameters);
                        request.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(postBytes);
                        request.uploadHandler.contentType = "application/json";
                        request.timeout = 2 * ServerConfiguration.SERVER_REQUEST_GET_TIMEOUT;
                    }
                }

                // Suspends the coroutine until the request finishes or times out.
                yield return request.SendWebRequest();

                if (ServerConfiguration.LOG) {
                    StringBuilder requestData = new StringBuilder();
                    requestData.AppendLine("Request data:");
                    requestData.AppendLine("URL: " + _url);
                    requestData.AppendLine("METHOD: " + _method);
                    requestData.AppendLine("CONTENT-TYPE: application/json");
                    // The token itself never reaches the log. The line shows only whether one was
                    // sent.
                    requestData.AppendLine("TOKEN: " + (string.IsNullOrEmpty(_token) ? "" : "***"));
                    requestData.AppendLine("TIMEOUT: " + request.timeout);
                    requestData.AppendLine("PARAMETERS: " + _jsonParameters);
                    requestData.AppendLine("...");
                    requestData.AppendLine("Request response:");
                    requestData.AppendLine(request.downloadHandler.text);
                    Debug.Log(requestData);
                }

                ServerResponse response;
                // 200 and 201 are successes, built from the body as _itemType. 400 is a failure
                // that keeps the server body. 0 means no HTTP reply arrived. Any other code is
                // logged as an error and reported as unexpected.
                switch (request.responseCode) {
                    case 200:
                    case 201:
                        response = new ServerResponse(request.downloadHandler.text, true, _itemType);
                        break;
                    case 400:
                        response = new ServerResponse(request.downloadHandler.text, false, _itemType);
                        break;
                    case 0:
                        response = new ServerResponse(ServerErrorCode.NO_INTERNET, request.error);
                        break;
                    case 408:
                        response = new ServerResponse(ServerErrorCode.SERVER_NOT_REACHABLE, request.error);
                        break;
                    default:
                        Debug.LogError("SERVER UTLITY: " + request.responseCode + " - " + request.error);
                        response = new ServerResponse(ServerErrorCode.SERVER_UNEXPECTED_ERROR, request.error);
                        break;
                }
                // The callback is optional. When given, it is invoked once per request, before the
                // request is disposed.
                _callback?.Invoke(response);
            }
        }

        public static IEnumerator simpleRequest(string _url, ServerRequestMethod _method, ServerClass _itemType, Action<ServerResponse> _callback, Dictionary<string, string> _parameters = null, string _token = "") {
            StringBuilder builder = new StringBuilder();
            builder.Append(_url);
            // GET method: /attribute1/attribute2/attribute3
            if (_method == ServerRequestMethod.GET){
                if (_parameters != null) {
                    foreach (var attribute in _parameters.Values) {
                        builder.Append(attribute);
                        builder.Append("/");
                    }
                }
            }
            _url = builder.ToString();
            // The builder is cleared so it can hold the JSON body. For methods other than POST and
            // PUT it stays empty, so jsonRequest sends no body.
            builder.Length = 0;
            if (_method == ServerRequestMethod.POST || _method == ServerRequestMethod.PUT) {
                if (_parameters != null) {
                    builder.Append("{");
                    // Every value is written as a JSON string. For example, {a:1, b:2} becomes
                    // {"a":"1","b":"2"}.
                    foreach (KeyValuePair<string, string> parameter in _parameters) {
                        builder.Append("\"");
                        builder.Append(parameter.Key.Replace("\\", "\\\\").Replace("\"", "\\\""));
                        builder.Append("\":\"");
                        builder.Append(parameter.Value?.Replace("\\", "\\\\").Replace("\"", "\\\""));
                        builder.Append("\",");
                    }
                    if (_parameters.Count > 0) {
                        // Removes the trailing comma. An empty dictionary yields "{}".
                        builder.Remove(builder.Length - 1, 1);
                    }
                    builder.Append("}");
                }
            }
            // Returns the inner coroutine without running it, so the request starts only when the
            // caller iterates it.
            return jsonRequest(_url, _method, _itemType, _callback, builder.ToString(), _token);
        }
    }
}
