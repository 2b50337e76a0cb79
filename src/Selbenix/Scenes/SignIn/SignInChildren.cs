/*
 * Manages the children step for parent accounts. There are up to five child entries, each a
 * SignInChild face under panelChildFaces, and one is selected at a time. Its name and birth date
 * are edited through a shared input field and day, month and year dropdowns. Selecting a child
 * loads its values into those widgets, and the change handlers write edits back into the selected
 * child. onClickNext hands the named children to SignIn and moves to the next step.
 */
using Selbenix.M_Server;
using Selbenix.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Scenes.SignIn
{
    public class SignInChildren : MonoBehaviour
    {
        private const int MAXCHILD = 5;
        /// <summary>
        /// The year dropdown covers the last 15 years plus the current one, oldest first.
        /// </summary>
        private const int NB_YEAR_TO_SUBSTRACT = 15;

        [Header("Current Step")]
        [SerializeField] private StateSignIn panelSignIn;

        [Header("Date Birth DropDowns")]
        [SerializeField] private Dropdown birthdayDayDropDown;
        [SerializeField] private Dropdown birthdayMonthDropDown;
        [SerializeField] private Dropdown birthdayYearDropDown;

        [Header("Child Objects Utility")]
        [SerializeField] private GameObject panelChildFaces;
        [SerializeField] private SignInChild prefabChild;
        [SerializeField] private InputField nameInput;

        [Header("Child Buttons")]
        [SerializeField] private Button btnAddChild;
        [SerializeField] private Button btnDeleteChild;

        private SignInChild currentChildSelected;
        private List<Color> colorChilds;
        /// <summary>
        /// Scratch list rebuilt by each getNotUsedColor call.
        /// </summary>
        private List<Color> colorChildsNotUsed;
        private List<SignInChild> listChildren;

        private List<string> availableDays;

        #region Unity Methods 
        private void Awake()
        {
            listChildren = new List<SignInChild>();
            colorChildsNotUsed = new List<Color>();

            // Five colors, one for each possible child, so a new face can take one that no other
            // child uses.
            colorChilds = new List<Color> {
                new Color(0.09803922f,0.7411765f,0.73333335f),
                new Color(0.5568628f,0.92941177f,0.41568628f),
                new Color(0.96862745f,0.9411765f,0.41568628f),
                new Color(0.99215686f,0.6627451f,0.4f),
                new Color(0.9411765f,0.5254902f,0.5921569f)
            };

            availableDays = new List<string>();
            // Day options 1 to 29 are common to every month; onValueChangedMonth appends 30 and 31
            // where the month has them.
            for (int i = 1; i <= 29; i++)
            {
                availableDays.Add(i.ToString());
            }

            birthdayYearDropDown.ClearOptions();
            // Sixteen options: index 0 is the year 15 years back and index 15 is the current year.
            int yearStart = DateTime.Now.Year - NB_YEAR_TO_SUBSTRACT;
            while (yearStart <= DateTime.Now.Year)
            {
                birthdayYearDropDown.options.Add(new Dropdown.OptionData(yearStart.ToString()));
                yearStart += 1;
            }
            birthdayYearDropDown.value = 0;
            birthdayYearDropDown.RefreshShownValue();
        }

        private void Start()
        {
            // The first child exists from the start, so the delete button begins disabled.
            createChild();
            manageBtnsChildStatus();
        }

        private void OnEnable()
        {
            SignIn.instance.initiateCurrentStep(panelSignIn);
        }


        #endregion


        #region Intern Methods
        private void createChild()
        {
            // The new child joins the list before being selected; selectChild sets up any child
            // whose object is still inactive as a new entry.
            SignInChild newChild = Instantiate(prefabChild, panelChildFaces.transform);
            listChildren.Add(newChild);
            selectChild(newChild);
        }

        private void selectChild(SignInChild _child)
        {
            currentChildSelected = _child;

            // All faces shrink first, then the chosen one is enlarged by activateChild or
            // setStatusChild below.
            foreach (SignInChild child in listChildren)
            {
                child.setStatusChild(false);
            }

            if (!currentChildSelected.gameObject.activeSelf)
            {
                // A new child gets a free color and the default birth date of 1 January fifteen
                // years back. Setting the year last completes the date, so it is stored at once.
                currentChildSelected.activateChild(getNotUsedColor());
                currentChildSelected.birthdayDay = 1;
                currentChildSelected.birthdayMonth = 1;
                currentChildSelected.setBirthdayChild(DateTime.Now.Year - NB_YEAR_TO_SUBSTRACT, SignInChildBirthDay.Year);
                currentChildSelected.setName(string.Empty);
                nameInput.text = string.Empty;

                // Resetting the dropdowns to index 0 matches those defaults.
                birthdayDayDropDown.value = 0;
                birthdayMonthDropDown.value = 0;
                birthdayYearDropDown.value = 0;

            }
            else
            {
                currentChildSelected.setStatusChild(true);
                nameInput.text = currentChildSelected.getNameChild;

                // The month first, so that the day dropdown offers the child's day
                int birthdayDay = currentChildSelected.birthdayDay;
                birthdayMonthDropDown.value = currentChildSelected.birthdayMonth - 1;
                birthdayDayDropDown.value = birthdayDay -1;
                // Converts the year back to a dropdown index, the reverse of onValueChangedYear.
                birthdayYearDropDown.value = currentChildSelected.birthdayYear -( DateTime.Now.Year - NB_YEAR_TO_SUBSTRACT);
            }
        }
        #endregion

        #region Buttons
        public void onClickSelectChild(SignInChild _childToSelected)
        {
            if (_childToSelected != currentChildSelected)
            {
                selectChild(_childToSelected);
            }
        }

        /// <summary>
        /// Adds a child when asked to and below MAXCHILD. The delete path removes the selected
        /// child, destroys its face and selects the first remaining one; the removed child's color
        /// becomes free for later children.
        /// </summary>
        public void onClickBtnChild(bool _add)
        {
            if (_add && listChildren.Count < MAXCHILD)
            {
                createChild();
                manageBtnsChildStatus();
            }
            else if (listChildren.Count > 1)
            {
                listChildren.Remove(currentChildSelected);
                Destroy(currentChildSelected.gameObject);
                selectChild(listChildren[0]);
                manageBtnsChildStatus();
            }
        }
        #endregion

        #region Inputfields
        public void onValueChangedChildName(string _value)
        {
            currentChildSelected.setName(_value);
        }
        #endregion

        /// <summary>
        /// Rebuilds the pool from the full palette, removes the colors already on faces and picks
        /// one at random. Random.Range with integer bounds excludes the upper bound, so the index
        /// stays inside the list.
        /// </summary>
        private Color getNotUsedColor()
        {
            colorChildsNotUsed.Clear();
            colorChildsNotUsed.AddRange(colorChilds);

            foreach (SignInChild child in listChildren)
            {
                if (colorChildsNotUsed.Contains(child.getColorOfChild()))
                {
                    colorChildsNotUsed.Remove(child.getColorOfChild());
                }
            }

            return colorChildsNotUsed[UnityEngine.Random.Range(0, colorChildsNotUsed.Count)];
        }

        /// <summary>
        /// With one child only adding is allowed. At MAXCHILD only the add button is turned off,
        /// and the delete button keeps its state.
        /// </summary>
        private void manageBtnsChildStatus()
        {
            if (listChildren.Count == 1)
            {
                btnDeleteChild.interactable = false;
                btnAddChild.interactable = true;
            }
            else if (listChildren.Count == MAXCHILD)
            {
                btnAddChild.interactable = false;
            }
            else
            {
                btnDeleteChild.interactable = true;
                btnAddChild.interactable = true;
            }
        }

        /// <summary>
        /// Dropdown indices start at 0 and days at 1.
        /// </summary>
        public void onValueChangedDay(int _value)
        {
            _value += 1;
            currentChildSelected.setBirthdayChild(_value, SignInChildBirthDay.Day);
        }

        public void onValueChangedMonth(int _value)
        {
            _value += 1;
            int dayIndex = birthdayDayDropDown.value;
            // February offers 29 days; April, June, September and November offer 30; the rest
            // offer 31. A day beyond the new length falls back to index 0, so day 31 followed by
            // April gives day 1. February 29 in a non-leap year is clamped to 28 by SignInChild.
            if (_value == 2)
            {
                if ((birthdayDayDropDown.value+1) > 29)
                {
                    dayIndex = 0;
                }

                birthdayDayDropDown.ClearOptions();
                birthdayDayDropDown.AddOptions(availableDays);
                birthdayDayDropDown.value = dayIndex;
            }
            else if(_value == 4 || _value == 6 || _value == 9 || _value == 11)
            {
                if ((birthdayDayDropDown.value + 1) > 30)
                {
                    dayIndex = 0;
                }
                birthdayDayDropDown.ClearOptions();
                birthdayDayDropDown.AddOptions(availableDays);
                birthdayDayDropDown.options.Add(new Dropdown.OptionData("30"));
                birthdayDayDropDown.value = dayIndex;
            }
            else
            {
                birthdayDayDropDown.ClearOptions();
                birthdayDayDropDown.AddOptions(availableDays);
                birthdayDayDropDown.options.Add(new Dropdown.OptionData("30"));
                birthdayDayDropDown.options.Add(new Dropdown.OptionData("31"));
                birthdayDayDropDown.value = dayIndex;
            }

            birthdayDayDropDown.RefreshShownValue();  

            // The child keeps the day shown: the reset to 1 above raises no change
            currentChildSelected.birthdayDay = birthdayDayDropDown.value + 1;
            currentChildSelected.setBirthdayChild(_value, SignInChildBirthDay.Month);
        }

        public void onValueChangedYear(int _value)
        {
            _value += DateTime.Now.Year - NB_YEAR_TO_SUBSTRACT;
            currentChildSelected.setBirthdayChild(_value, SignInChildBirthDay.Year);
        }

        /// <summary>
        /// Children without a name are not sent; if none is named, the user gets an empty list.
        /// </summary>
        public void onClickNext()
        {    
                List<Child> childrenToReceiveRefUser = new List<Child>();

                foreach (SignInChild child in listChildren)
                {
                    if (!string.IsNullOrEmpty(child.getNameChild))
                    {
                        childrenToReceiveRefUser.Add(child.associatedChild);
                    }
                }

                SignIn.instance.userSignIn.children = childrenToReceiveRefUser;
                SignIn.instance.onClickNextStep();
            }


        public override string ToString()
        {
            // Each child's line comes from SignInChild.ToString, which is empty for unnamed
            // children.
            string toPrint = "PU3 Parent -> ";
            if(listChildren != null && listChildren.Count > 0)
            {
                for(int i = 0; i < listChildren.Count; i++)
                {
                    toPrint += "name" + i + " : " + listChildren[i] + "\n";
                }
            }
            return toPrint;
        }
    }
}
