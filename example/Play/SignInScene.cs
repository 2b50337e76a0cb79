// The host's part: the SignIn scene, the account wizard, as the editor's scene file would hold it: the
// SignIn controller and one panel a screen (only the user-type screen shown at first), each with its inputs,
// buttons and texts, the buttons and fields wired to the panels' methods. Objects are named for Play's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.Scenes.SignIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    public static class SignInScene
    {
        public static void build()
        {
            var root = Host.make("SignIn", typeof(SignIn), typeof(NorvovelAnalyticsEventTracker));
            SignIn signIn = root.GetComponent<SignIn>();
            var loading = child(root, "Loading");
            loading.SetActive(false);
            Host.set(signIn, "panelLoading", loading);
            foreach (string tracker in new[] { "successSigninTracker", "successLoginTracker", "errorResetPasswordTracker", "errorCreateUserTracker", "errorLoginTracker", "errorDoesUserExistTracker" })
                Host.set(signIn, tracker, child(root, tracker, typeof(NorvovelAnalyticsEventTracker)).GetComponent<NorvovelAnalyticsEventTracker>());

            SignInUserType first = userType(panel<SignInUserType>(root, StateSignIn.UserType, "txt-signin-usertype"), signIn);
            Host.set(signIn, "panelUserType", first);
            Host.set(signIn, "panelChildren", children(panel<SignInChildren>(root, StateSignIn.Children, "txt-signin-children")));
            Host.set(signIn, "panelCountryLanguage", countryLanguage(panel<SignInCountryLanguage>(root, StateSignIn.CountryLanguage, "txt-signin-countrylanguage")));
            Host.set(signIn, "panelGetEmail", getEmail(panel<SignInGetEmail>(root, StateSignIn.GetEmail, "txt-signin-getemail")));
            Host.set(signIn, "panelGetEmailAlreadyAccount", getEmailAlreadyAccount(panel<SignInGetEmailAlreadyHaveAccount>(root, StateSignIn.GetEmailAlreadyHaveAccount, "txt-signin-haveaccount")));
            Host.set(signIn, "panelActivationCode", activationCode(panel<SignInActivationCode>(root, StateSignIn.ActivationCode, "txt-signin-activationcode")));
            Host.set(signIn, "panelNoInternet", noInternet(panel<SignInNoInternet>(root, StateSignIn.NoInternet, "txt-multi-nointernet"), signIn));
            Host.set(signIn, "panelThanksYou", panel<SignInThanksYou>(root, StateSignIn.ThanksYou, "txt-signin-thanks"));
            first.gameObject.SetActive(true);
        }

        #region Screens

        private static SignInUserType userType(SignInUserType _panel, SignIn _signIn)
        {
            NorvovelButtonGroup group = radioGroup(_panel.gameObject, "TypeGroup", _panel.onClickCheckBoxType);
            Host.set(_panel, "groupType", group);
            Host.set(_panel, "listCheckBoxType", new List<NorvovelImage> { radio(_panel.gameObject, "Parent", group, 0), radio(_panel.gameObject, "Teacher", group, 1) });
            Host.set(_panel, "btnArrowNext", button(_panel.gameObject, "UserTypeNext", _panel.onClickNext).GetComponent<NorvovelImage>());
            Host.set(_panel, "linkHaveAccount", button(_panel.gameObject, "HaveAccount", _panel.onClickHaveAccount, "txt-signin-link-haveaccount"));
            NorvovelButton later = button(_panel.gameObject, "Later", _signIn.onClickLater, "txt-signin-link-later");
            later.gameObject.SetActive(false);
            Host.set(_panel, "linkLater", later);
            return _panel;
        }

        private static SignInChildren children(SignInChildren _panel)
        {
            GameObject go = _panel.gameObject;
            Host.set(_panel, "birthdayDayDropDown", dropdown(go, "BirthDay", Enumerable.Range(1, 31), _panel.onValueChangedDay));
            Host.set(_panel, "birthdayMonthDropDown", dropdown(go, "BirthMonth", Enumerable.Range(1, 12), _panel.onValueChangedMonth));
            Host.set(_panel, "birthdayYearDropDown", dropdown(go, "BirthYear", Enumerable.Empty<int>(), _panel.onValueChangedYear));
            Host.set(_panel, "panelChildFaces", child(go, "ChildFaces"));
            Host.set(_panel, "nameInput", input(go, "ChildName", null, _panel.onValueChangedChildName).GetComponent<InputField>());
            Host.set(_panel, "btnAddChild", button(go, "AddChild", () => _panel.onClickBtnChild(true)));
            Host.set(_panel, "btnDeleteChild", button(go, "DeleteChild", () => _panel.onClickBtnChild(false)));
            button(go, "ChildrenNext", _panel.onClickNext);
            using (Engine.asset())
            {
                var face = new GameObject("Child", typeof(SignInChild));
                Host.set(face.GetComponent<SignInChild>(), "colorFace", child(face, "Face", typeof(NorvovelImage)).GetComponent<NorvovelImage>());
                Host.set(face.GetComponent<SignInChild>(), "nameChild", child(face, "ChildLabel", typeof(NorvovelText)).GetComponent<NorvovelText>());
                face.SetActive(false);
                Host.set(_panel, "prefabChild", face.GetComponent<SignInChild>());
            }
            return _panel;
        }

        private static SignInCountryLanguage countryLanguage(SignInCountryLanguage _panel)
        {
            GameObject go = _panel.gameObject;
            NorvovelButtonGroup group = radioGroup(go, "LanguageGroup", _panel.onClickCheckBoxLanguage);
            Host.set(_panel, "groupLanguage", group);
            Host.set(_panel, "listCheckBoxLanguage", new List<NorvovelImage> { radio(go, "French", group, 0), radio(go, "English", group, 1) });
            Dropdown country = dropdown(go, "Country", Enumerable.Empty<int>(), _ => _panel.onCountryChanged());
            country.gameObject.AddComponent<NorvovelImage>();
            Host.set(_panel, "dropdownCountry", country);
            Host.set(_panel, "countryJson", Resources.Load<TextAsset>("SignIn/countries"));
            Host.set(_panel, "btnArrowNext", button(go, "CountryNext", _panel.onClickNext).GetComponent<NorvovelImage>());
            return _panel;
        }

        private static SignInGetEmail getEmail(SignInGetEmail _panel)
        {
            GameObject go = _panel.gameObject;
            Host.set(_panel, "inputUserName", input(go, "UserName", _panel.onEndEditName));
            Host.set(_panel, "inputUserEmail", input(go, "UserEmail", _panel.onEndEditEmail));
            Host.set(_panel, "btnOK", button(go, "EmailOK", _panel.onClickOK).GetComponent<NorvovelImage>());
            Host.set(_panel, "txtError", text(go, "EmailError", "txt-signin-emailerror").gameObject);
            return _panel;
        }

        private static SignInGetEmailAlreadyHaveAccount getEmailAlreadyAccount(SignInGetEmailAlreadyHaveAccount _panel)
        {
            GameObject go = _panel.gameObject;
            Host.set(_panel, "inputUserEmail", input(go, "AccountEmail", _panel.onEndEditEmail));
            Host.set(_panel, "btnOK", button(go, "AccountEmailOK", _panel.onClickOK).GetComponent<NorvovelImage>());
            NorvovelText error = text(go, "AccountEmailError", "txt-multi-noaccountassociateemail");
            error.gameObject.SetActive(false);
            Host.set(_panel, "txtError", error);
            return _panel;
        }

        private static SignInActivationCode activationCode(SignInActivationCode _panel)
        {
            GameObject go = _panel.gameObject;
            Host.set(_panel, "inputCode", input(go, "Code", _panel.onEndEditCode));
            Host.set(_panel, "btnOK", button(go, "CodeOK", _panel.onClickBtnOkCode).GetComponent<NorvovelImage>());
            Host.set(_panel, "btnSendCode", button(go, "SendCode", _panel.onClickSendCode, "txt-signin-sendcode"));
            Host.set(_panel, "txtInformUser", text(go, "CodeInfo", "txt-multi-preventemailsent"));
            Host.set(_panel, "txtAccountAlreadyExist", text(go, "AccountExists", "txt-signin-accountexists").gameObject);
            return _panel;
        }

        private static SignInNoInternet noInternet(SignInNoInternet _panel, SignIn _signIn)
        {
            GameObject go = _panel.gameObject;
            NorvovelText error = text(go, "ServerNotReachable", "txt-multi-connectionimpossible");
            error.gameObject.SetActive(false);
            Host.set(_panel, "txtError", error.gameObject);
            button(go, "ContinueSignIn", _panel.onClickContinueSignIn, "txt-signin-continue");
            button(go, "RetrySignIn", _signIn.onClickConnectToInternet, "txt-signin-retry");
            return _panel;
        }

        #endregion

        #region Parts

        /// <summary>A hidden screen of the wizard: its component, the tracker its buttons send, its title.</summary>
        private static T panel<T>(GameObject _root, StateSignIn _state, string _title) where T : Component
        {
            var go = child(_root, typeof(T).Name, typeof(T), typeof(NorvovelAnalyticsEventTracker));
            Host.set(go.GetComponent<T>(), "panelSignIn", _state);
            text(go, "Title", _title);
            go.SetActive(false);
            return go.GetComponent<T>();
        }

        private static GameObject child(GameObject _parent, string _name, params Type[] _components)
        {
            GameObject go = Host.make(_name, _components);
            go.transform.SetParent(_parent.transform, false);
            return go;
        }

        private static NorvovelText text(GameObject _parent, string _name, string _key)
        {
            var label = child(_parent, _name, typeof(NorvovelText)).GetComponent<NorvovelText>();
            Host.set(label, "isLocalized", true);
            Host.set(label, "key", _key);
            return label;
        }

        private static NorvovelButton button(GameObject _parent, string _name, UnityAction _onClick, string _label = null)
        {
            var go = child(_parent, _name, typeof(NorvovelImage), typeof(NorvovelButton));
            go.GetComponent<NorvovelButton>().onClick.AddListener(_onClick);
            if (_label != null) text(go, "Label", _label);
            return go.GetComponent<NorvovelButton>();
        }

        private static NorvovelButtonGroup radioGroup(GameObject _parent, string _name, UnityAction<NorvovelButton> _onRadioButtonClick)
        {
            var onClick = new NorvovelButtonGroupEvent();
            onClick.AddListener(_onRadioButtonClick);
            return Host.set(child(_parent, _name, typeof(NorvovelButtonGroup)).GetComponent<NorvovelButtonGroup>(), "onRadioButtonClick", onClick);
        }

        private static NorvovelImage radio(GameObject _parent, string _name, NorvovelButtonGroup _group, int _index)
        {
            var go = child(_parent, _name, typeof(NorvovelImage), typeof(NorvovelButton));
            Host.set(go.GetComponent<NorvovelButton>(), "type", NorvovelButtonType.Radio);
            Host.set(go.GetComponent<NorvovelButton>(), "group", _group);
            Host.set(go.GetComponent<NorvovelButton>(), "uniqueIndex", _index);
            return go.GetComponent<NorvovelImage>();
        }

        private static NorvovelImage input(GameObject _parent, string _name, UnityAction<string> _onEndEdit, UnityAction<string> _onValueChanged = null)
        {
            var go = child(_parent, _name, typeof(NorvovelImage), typeof(InputField));
            if (_onEndEdit != null) go.GetComponent<InputField>().onEndEdit.AddListener(_onEndEdit);
            if (_onValueChanged != null) go.GetComponent<InputField>().onValueChanged.AddListener(_onValueChanged);
            return go.GetComponent<NorvovelImage>();
        }

        private static Dropdown dropdown(GameObject _parent, string _name, IEnumerable<int> _options, UnityAction<int> _onValueChanged)
        {
            var dropdown = child(_parent, _name, typeof(Dropdown)).GetComponent<Dropdown>();
            dropdown.AddOptions(_options.Select(o => o.ToString()).ToList());
            dropdown.captionText = child(dropdown.gameObject, _name + "Label", typeof(Text)).GetComponent<Text>();
            dropdown.onValueChanged.AddListener(_onValueChanged);
            return dropdown;
        }

        #endregion
    }
}
