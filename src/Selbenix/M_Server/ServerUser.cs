namespace Selbenix.M_Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using Selbenix.Utils;

    public static class ServerUser
    {
        public static Session session;
        public static User user;

        private static ServerResponse response;

        private static Dictionary<string, string> parameters = new Dictionary<string, string>();

        public static IEnumerator isCustomerExistant(string _email, Action<ServerResponse> _callback)
        {
            parameters.Clear();
            parameters.Add("email", _email);
            parameters.Add("password", "a");

            yield return ServerUtility.simpleRequest(ServerConfiguration.SESSION, ServerRequestMethod.POST, ServerClass.Session, _callback, parameters, string.Empty);
        }

        public static IEnumerator createSession(string _email, string _password, Action<ServerResponse> _callback, bool _newUser = false)
        {
            {
                string apiTarget = _newUser ? ServerConfiguration.USER  : ServerConfiguration.SESSION;
                parameters.Clear();
                parameters.Add("email", _email);
                parameters.Add("password", _password);

                yield return ServerUtility.simpleRequest(apiTarget, ServerRequestMethod.POST, ServerClass.Session, initSession, parameters, string.Empty);
            }

            // If AccessToken isn't null, trigger the getUser directly
            if (session != null)
            {
                yield return ServerUtility.simpleRequest(ServerConfiguration.USER, ServerRequestMethod.GET, ServerClass.User, initUser, null, session.token);
            }

            if (_callback != null)
            {
                _callback(response);
            }
        }

        /// <summary>
        /// Refresh the session. Need a session and a refresh_token parameters present in the PlayerPrefs of the app.
        /// </summary>
        /// <param name="_callback">Call back.</param>
        /// <returns>The refresh session.</returns>
        public static IEnumerator refreshSession(Action<ServerResponse> _callback)
        {
            if (PlayerPrefsUtility.has("session_token")
                && PlayerPrefsUtility.has("sessions_refresh"))
            {
                parameters.Clear();
                parameters.Add("refresh", PlayerPrefsUtility.get("sessions_refresh", string.Empty));

                yield return ServerUtility.simpleRequest(ServerConfiguration.SESSION + "refresh/", ServerRequestMethod.POST, ServerClass.Session, initSession, parameters, PlayerPrefsUtility.get("session_token", string.Empty));

                // If AccessToken isn't null, trigger the getUser directly
                if (session != null)
                {
                    yield return ServerUtility.simpleRequest(ServerConfiguration.USER, ServerRequestMethod.GET, ServerClass.User, initUser, null, session.token);
                }

                if (_callback != null)
                {
                    _callback(response);
                }
            }
            else if (_callback != null)
            {
                _callback(new ServerResponse(ServerErrorCode.PP_SESSION_EMPTY, "Session's PlayerPrefs are empty. Cannot connect"));
            }
        }

        public static IEnumerator resetPassword(string _email, Action<ServerResponse> _callback)
        {
            parameters.Clear();
            parameters.Add("email", _email);

            yield return ServerUtility.simpleRequest(ServerConfiguration.SESSION + "reset/", ServerRequestMethod.POST, ServerClass.Other, _callback, parameters, string.Empty);
        }

        /// <summary>
        /// Removes the current session. Needs to be called before updateUser because the data from PlayerPrefs.
        /// </summary>
        public static void removeSession()
        {
            if (PlayerPrefsUtility.has("session_token")
                && PlayerPrefsUtility.has("sessions_refresh"))
            {
                session = null;
                user = null;
                PlayerPrefsUtility.delete("session_token");
                PlayerPrefsUtility.delete("sessions_refresh");
            }
        }

	    /// <summary>
	    /// Updates the user to the API. ServerUser needs to be initialized in advance.
	    /// </summary>
	    /// <param name="_callback">Call back.</param>
	    /// <returns>The user.</returns>
        public static IEnumerator updateUser(Action<ServerResponse> _callback)
        {
            if (session != null && user != null)
            {
                yield return ServerUtility.jsonRequest(ServerConfiguration.USER, ServerRequestMethod.PUT, ServerClass.User, initUser, user.ToString(), session.token);

                if (_callback != null)
                {
                    _callback(response);
                }
            }
            else if (_callback != null)
            {
                _callback(new ServerResponse(ServerErrorCode.SESSION_OR_USER_NULL, "Session or User is null"));
            }
        }

        /// <summary>
        /// Inits the session according to the callback result. Set session to null if an error occurs.
        /// </summary>
        /// <param name="_response">Response.</param>
        private static void initSession(ServerResponse _response)
        {
            response = _response;

            if (_response.state && !(_response.item is ServerException))
            {
                session = _response.item as Session;
                PlayerPrefsUtility.set("session_token", session.token);
                PlayerPrefsUtility.set("sessions_refresh", session.refresh);
            }
            else
            {
                session = null;
            }
        }

        /// <summary>
        /// Inits the user according to the callback result. Set user to null if an error occurs.
        /// </summary>
        /// <param name="_response">Response.</param>
        private static void initUser(ServerResponse _response)
        {
            response = _response;

            if (_response.state && !(_response.item is ServerException))
            {
                user = _response.item as User;
            }
            else
            {
                user = null;
            }
        }
    }
}
