// The host's part: the SignIn scene, the account wizard, as the editor's scene file would hold it: the
// SignIn controller and one panel a screen (only the user-type screen shown at first), each with its inputs,
// buttons and texts, the buttons and fields wired to the panels' methods. Objects are named for Play's commands.
using System.Collections.Generic;
using System.Linq;
using Selbenix.Scenes.SignIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Builds the SignIn account wizard in code. It makes a root holding the SignIn controller,
    /// then one hidden panel for each StateSignIn screen, fills each panel through its helper, and
    /// stores it in the controller's field of that name through Host.set.
    /// </summary>
    public static class SignInScene
    {
        public static void build()
        {
            // The root carries its own analytics tracker beside the SignIn component, and
            // Scenes.tracks later gives it the SignInStart event.
            var root = Host.make("SignIn", typeof(SignIn), typeof(NorvovelAnalyticsEventTracker));
            SignIn signIn = root.GetComponent<SignIn>();
            var loading = Host.child(root, "Loading");
            // The loading panel starts hidden; the controller receives it as panelLoading.
            loading.SetActive(false);
            Host.set(signIn, "panelLoading", loading);
            // Each tuple pairs a controller field with an event name. A child object named after
            // the field gets its own tracker, and whatever Scenes.tracks returns for that
            // transform and name is stored in the field, for example successLoginTracker with
            // LoginSuccess.
            foreach (var (tracker, name) in new[] { ("successSigninTracker", "SignInSuccess"), ("successLoginTracker", "LoginSuccess"), ("errorResetPasswordTracker", "ResetPasswordError"),
                ("errorCreateUserTracker", "CreateUserError"), ("errorLoginTracker", "LoginError"), ("errorDoesUserExistTracker", "DoesUserExistError") })
                Host.set(signIn, tracker, Scenes.tracks(Host.child(root, tracker, typeof(NorvovelAnalyticsEventTracker)).transform, name));

            // The user-type helper also takes the controller, because its Later link calls the
            // controller's onClickLater rather than a method of the panel.
            SignInUserType first = userType(panel<SignInUserType>(root, StateSignIn.UserType, "txt-signin-usertype"), signIn);
            Host.set(signIn, "panelUserType", first);
            Host.set(signIn, "panelChildren", children(panel<SignInChildren>(root, StateSignIn.Children, "txt-signin-children")));
            Host.set(signIn, "panelCountryLanguage", countryLanguage(panel<SignInCountryLanguage>(root, StateSignIn.CountryLanguage, "txt-signin-countrylanguage")));
            Host.set(signIn, "panelGetEmail", getEmail(panel<SignInGetEmail>(root, StateSignIn.GetEmail, "txt-signin-getemail")));
            Host.set(signIn, "panelGetEmailAlreadyAccount", getEmailAlreadyAccount(panel<SignInGetEmailAlreadyHaveAccount>(root, StateSignIn.GetEmailAlreadyHaveAccount, "txt-signin-haveaccount")));
            Host.set(signIn, "panelActivationCode", activationCode(panel<SignInActivationCode>(root, StateSignIn.ActivationCode, "txt-signin-activationcode")));
            Host.set(signIn, "panelNoInternet", noInternet(panel<SignInNoInternet>(root, StateSignIn.NoInternet, "txt-multi-nointernet"), signIn));
            // The thanks screen needs no helper: panel<T> already gives it its state, title and
            // hidden start.
            Host.set(signIn, "panelThanksYou", panel<SignInThanksYou>(root, StateSignIn.ThanksYou, "txt-signin-thanks"));
            // panel<T> leaves every screen inactive, so this is the one screen visible once the
            // scene is built.
            first.gameObject.SetActive(true);
            // The events that the wizard and its screens send, on their trackers
            Scenes.tracks(signIn, "SignInStart");
            // Only these four screens get events of their own. Each panel is read back from the
            // controller's field by name, so this loop must run after the Host.set calls above;
            // run earlier, the fields would still be unset.
            foreach (var (screen, name) in new[] { ("panelUserType", "SignInUserType"), ("panelCountryLanguage", "SignInCountryLanguage"),
                ("panelGetEmail", "SignInEmail"), ("panelGetEmailAlreadyAccount", "SignInAccountEmail") })
                Scenes.tracks(Host.get<Component>(signIn, screen), name);
        }

        #region Screens

        private static SignInUserType userType(SignInUserType panel, SignIn signIn)
        {
            // The group's listener receives the clicked button. The radios below get the indices 0
            // for Parent and 1 for Teacher, in the same order as the list stored in
            // listCheckBoxType.
            NorvovelButtonGroup group = radioGroup(panel.gameObject, "TypeGroup", panel.onClickCheckBoxType);
            Host.set(panel, "groupType", group);
            Host.set(panel, "listCheckBoxType", new List<NorvovelImage> { radio(panel.gameObject, "Parent", group, 0), radio(panel.gameObject, "Teacher", group, 1) });
            // The next arrow is stored as an image added to the button's object, not as the button
            // itself.
            Host.set(panel, "btnArrowNext", Host.button(panel.gameObject, "UserTypeNext", panel.onClickNext).gameObject.AddComponent<NorvovelImage>());
            Host.set(panel, "linkHaveAccount", Host.button(panel.gameObject, "HaveAccount", panel.onClickHaveAccount, "txt-signin-link-haveaccount"));
            NorvovelButton later = Host.button(panel.gameObject, "Later", signIn.onClickLater, "txt-signin-link-later");
            // The Later link exists but starts hidden.
            later.gameObject.SetActive(false);
            Host.set(panel, "linkLater", later);
            return panel;
        }

        private static SignInChildren children(SignInChildren panel)
        {
            GameObject go = panel.gameObject;
            // Day and month options are numbers turned to strings, "1" to "31" and "1" to "12".
            // The year dropdown gets no options here.
            Host.set(panel, "birthdayDayDropDown", dropdown(go, "BirthDay", Enumerable.Range(1, 31), panel.onValueChangedDay));
            Host.set(panel, "birthdayMonthDropDown", dropdown(go, "BirthMonth", Enumerable.Range(1, 12), panel.onValueChangedMonth));
            Host.set(panel, "birthdayYearDropDown", dropdown(go, "BirthYear", Enumerable.Empty<int>(), panel.onValueChangedYear));
            Host.set(panel, "panelChildFaces", Host.child(go, "ChildFaces"));
            // input returns the field's image, while nameInput needs the InputField, so it is
            // fetched from the same object. No end-edit listener is passed; only the value-changed
            // one is added.
            Host.set(panel, "nameInput", input(go, "ChildName", null, panel.onValueChangedChildName).GetComponent<InputField>());
            // Add and delete share one handler: true adds a child, false deletes one.
            Host.set(panel, "btnAddChild", Host.button(go, "AddChild", () => panel.onClickBtnChild(true)));
            Host.set(panel, "btnDeleteChild", Host.button(go, "DeleteChild", () => panel.onClickBtnChild(false)));
            Host.button(go, "ChildrenNext", panel.onClickNext);
            // Back goes through the static SignIn.instance, read when the button is clicked rather
            // than while the scene is built.
            Host.button(go, "ChildrenBack", () => SignIn.instance.onClickPreviousStep());
            using (Engine.asset())
            {
                // The face template is built inside the Engine.asset() scope. Its button calls the
                // select extension below, which finds the SignInChildren panel above the face.
                var face = new GameObject("Child", typeof(SignInChild), typeof(NorvovelButton));
                face.GetComponent<NorvovelButton>().onClick.AddListener(face.GetComponent<SignInChild>().select);
                Host.set(face.GetComponent<SignInChild>(), "colorFace", Host.child(face, "Face", typeof(NorvovelImage)).GetComponent<NorvovelImage>());
                Host.set(face.GetComponent<SignInChild>(), "nameChild", Host.child(face, "ChildLabel", typeof(NorvovelText)).GetComponent<NorvovelText>());
                // The template stays inactive and is kept in prefabChild.
                face.SetActive(false);
                Host.set(panel, "prefabChild", face.GetComponent<SignInChild>());
            }
            return panel;
        }

        private static SignInCountryLanguage countryLanguage(SignInCountryLanguage panel)
        {
            GameObject go = panel.gameObject;
            NorvovelButtonGroup group = radioGroup(go, "LanguageGroup", panel.onClickCheckBoxLanguage);
            Host.set(panel, "groupLanguage", group);
            Host.set(panel, "listCheckBoxLanguage", new List<NorvovelImage> { radio(go, "French", group, 0), radio(go, "English", group, 1) });
            // The dropdown's index is ignored; onCountryChanged takes no argument. The list starts
            // without options.
            Dropdown country = dropdown(go, "Country", Enumerable.Empty<int>(), _ => panel.onCountryChanged());
            country.gameObject.AddComponent<NorvovelImage>();
            Host.set(panel, "dropdownCountry", country);
            // Resources.Load returns null if no TextAsset exists at SignIn/countries, and
            // countryJson would then be null.
            Host.set(panel, "countryJson", Resources.Load<TextAsset>("SignIn/countries"));
            Host.set(panel, "btnArrowNext", Host.button(go, "CountryNext", panel.onClickNext).gameObject.AddComponent<NorvovelImage>());
            Host.button(go, "CountryBack", () => SignIn.instance.onClickPreviousStep());
            return panel;
        }

        private static SignInGetEmail getEmail(SignInGetEmail panel)
        {
            GameObject go = panel.gameObject;
            // Both email fields react only to the end of editing, not to each change.
            Host.set(panel, "inputUserName", input(go, "UserName", panel.onEndEditName));
            Host.set(panel, "inputUserEmail", input(go, "UserEmail", panel.onEndEditEmail));
            Host.set(panel, "btnOK", Host.button(go, "EmailOK", panel.onClickOK).gameObject.AddComponent<NorvovelImage>());
            Host.button(go, "EmailBack", () => SignIn.instance.onClickPreviousStep());
            // The email error is stored as its GameObject and is not hidden here, unlike the
            // already-account screen, which hides its error and stores the text component.
            Host.set(panel, "txtError", Host.text(go, "EmailError", "txt-signin-emailerror").gameObject);
            return panel;
        }

        private static SignInGetEmailAlreadyHaveAccount getEmailAlreadyAccount(SignInGetEmailAlreadyHaveAccount panel)
        {
            GameObject go = panel.gameObject;
            Host.set(panel, "inputUserEmail", input(go, "AccountEmail", panel.onEndEditEmail));
            Host.set(panel, "btnOK", Host.button(go, "AccountEmailOK", panel.onClickOK).gameObject.AddComponent<NorvovelImage>());
            Host.button(go, "AccountEmailBack", () => SignIn.instance.onClickPreviousStep());
            // This error starts hidden, and the panel keeps the NorvovelText itself.
            NorvovelText error = Host.text(go, "AccountEmailError", "txt-multi-noaccountassociateemail");
            error.gameObject.SetActive(false);
            Host.set(panel, "txtError", error);
            return panel;
        }

        private static SignInActivationCode activationCode(SignInActivationCode panel)
        {
            GameObject go = panel.gameObject;
            Host.set(panel, "inputCode", input(go, "Code", panel.onEndEditCode));
            Host.set(panel, "btnOK", Host.button(go, "CodeOK", panel.onClickBtnOkCode).gameObject.AddComponent<NorvovelImage>());
            Host.button(go, "CodeBack", () => SignIn.instance.onClickPreviousStep());
            Host.set(panel, "btnSendCode", Host.button(go, "SendCode", panel.onClickSendCode, "txt-signin-sendcode"));
            // The info text is stored as a component, while the account-exists text is stored as
            // its GameObject.
            Host.set(panel, "txtInformUser", Host.text(go, "CodeInfo", "txt-multi-preventemailsent"));
            Host.set(panel, "txtAccountAlreadyExist", Host.text(go, "AccountExists", "txt-signin-accountexists").gameObject);
            return panel;
        }

        private static SignInNoInternet noInternet(SignInNoInternet panel, SignIn signIn)
        {
            GameObject go = panel.gameObject;
            NorvovelText error = Host.text(go, "ServerNotReachable", "txt-multi-connectionimpossible");
            // The connection error starts hidden. The controller's Retry handler comes from the
            // signIn argument, and Continue from the panel.
            error.gameObject.SetActive(false);
            Host.set(panel, "txtError", error.gameObject);
            Host.button(go, "ContinueSignIn", panel.onClickContinueSignIn, "txt-signin-continue");
            Host.button(go, "RetrySignIn", signIn.onClickConnectToInternet, "txt-signin-retry");
            return panel;
        }

        /// <summary>A tap on a child's face selects that child. An extension method, so that the listener's target is the face:
        /// each clone of the face (one a child) selects itself, as the editor's listener on the prefab would.</summary>
        private static void select(this SignInChild face) => face.GetComponentInParent<SignInChildren>().onClickSelectChild(face);

        #endregion

        #region Parts

        /// <summary>A hidden screen of the wizard: its component, the tracker its buttons send, its title.</summary>
        private static T panel<T>(GameObject root, StateSignIn state, string title) where T : Component
        {
            // The screen's object is named after its type, for example SignInGetEmail, and carries
            // its own tracker. Its panelSignIn field is set to the wizard state, it gets a Title
            // text, and it is deactivated before the component is returned.
            var go = Host.child(root, typeof(T).Name, typeof(T), typeof(NorvovelAnalyticsEventTracker));
            Host.set(go.GetComponent<T>(), "panelSignIn", state);
            Host.text(go, "Title", title);
            go.SetActive(false);
            return go.GetComponent<T>();
        }

        private static NorvovelButtonGroup radioGroup(GameObject parent, string name, UnityAction<NorvovelButton> onRadioButtonClick)
        {
            // A new group event with this one listener replaces the group's onRadioButtonClick
            // field. Host.set returns the group it wrote to, which becomes the result.
            var onClick = new NorvovelButtonGroupEvent();
            onClick.AddListener(onRadioButtonClick);
            return Host.set(Host.child(parent, name, typeof(NorvovelButtonGroup)).GetComponent<NorvovelButtonGroup>(), "onRadioButtonClick", onClick);
        }

        private static NorvovelImage radio(GameObject parent, string name, NorvovelButtonGroup group, int index)
        {
            var go = Host.child(parent, name, typeof(NorvovelImage), typeof(NorvovelButton));
            // Each radio is a button of type Radio in the given group. Its uniqueIndex is its
            // place in the list, and the image is returned because the panels' checkbox lists hold
            // images.
            Host.set(go.GetComponent<NorvovelButton>(), "type", NorvovelButtonType.Radio);
            Host.set(go.GetComponent<NorvovelButton>(), "group", group);
            Host.set(go.GetComponent<NorvovelButton>(), "uniqueIndex", index);
            return go.GetComponent<NorvovelImage>();
        }

        private static NorvovelImage input(GameObject parent, string name, UnityAction<string> onEndEdit, UnityAction<string> onValueChanged = null)
        {
            var go = Host.child(parent, name, typeof(NorvovelImage), typeof(InputField));
            // Each null callback is skipped, so a caller can give only one of the two listeners.
            if (onEndEdit != null) go.GetComponent<InputField>().onEndEdit.AddListener(onEndEdit);
            if (onValueChanged != null) go.GetComponent<InputField>().onValueChanged.AddListener(onValueChanged);
            return go.GetComponent<NorvovelImage>();
        }

        private static Dropdown dropdown(GameObject parent, string name, IEnumerable<int> options, UnityAction<int> onValueChanged)
        {
            var dropdown = Host.child(parent, name, typeof(Dropdown)).GetComponent<Dropdown>();
            // Each int becomes its text: Range(1, 3) gives "1", "2" and "3". An empty range adds
            // nothing.
            dropdown.AddOptions(options.Select(o => o.ToString()).ToList());
            // The caption is a child Text named after the dropdown plus "Label", for example
            // BirthDayLabel.
            dropdown.captionText = Host.child(dropdown.gameObject, name + "Label", typeof(Text)).GetComponent<Text>();
            // The listener receives the index of the chosen option, not the number shown.
            dropdown.onValueChanged.AddListener(onValueChanged);
            return dropdown;
        }

        #endregion
    }
}
