/*
 * Holds one child entry of the sign-up form: a colored face and a name on screen, plus the Child
 * record that goes into the user. activateChild must run before setName or setBirthdayChild
 * because it creates that record. The birth date is written only once day, month and year are all
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Selbenix.M_Server;
using System;

namespace Selbenix.Scenes.SignIn
{
    public class SignInChild : MonoBehaviour
    {
        [Header("Child Attributes")]
        [SerializeField] private NorvovelImage colorFace;
        [SerializeField] private NorvovelText nameChild;

        public int birthdayDay { get; set; }
        public int birthdayMonth { get; set; }
        public int birthdayYear { get; set; }
        public string getNameChild { get { return nameChild.text; } }
        /// <summary>
        /// Created by activateChild; null before that.
        /// </summary>
        public Child associatedChild { get; private set; }


        public void setName(string _name)
        {
            nameChild.text = _name;
            associatedChild.firstName = _name;
        }


        public void activateChild(Color _colorFace)
        {
            associatedChild = new Child();
            associatedChild.products = new System.Collections.Generic.List<NorvovelApp>() { GameManager.app };
            gameObject.SetActive(true);
            colorFace.color = _colorFace;
            setStatusChild(true);
        }

        /// <summary>
        /// The selected child is shown at full size and the others at 70 percent.
        /// </summary>
        public void setStatusChild(bool _status)
        {
            if (_status)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }

        public void setBirthdayChild(int _value, SignInChildBirthDay _typeToUpdate)
        {
            switch (_typeToUpdate)
            {
                case SignInChildBirthDay.Day:
                    birthdayDay = _value;
                    break;
                case SignInChildBirthDay.Month:
                    birthdayMonth = _value;
                    break;
                case SignInChildBirthDay.Year:
                    birthdayYear = _value;
                    break;
            }

            // A date is stored once its day, month and year are all chosen (each is 0 until then)
            if (birthdayDay == 0 || birthdayMonth == 0 || birthdayYear == 0)
            {
                return;
            }

            // Clamps the day to the month's length. For example, day 31 with month 2 becomes 29 in
            // a leap year and 28 otherwise. The date is stored as yyyy-MM-dd HH:mm:ss, with the T
            // of the sortable format replaced by a space.
            int validDay = Math.Min(birthdayDay, DateTime.DaysInMonth(birthdayYear, birthdayMonth));
            associatedChild.birthDate.date = new DateTime(birthdayYear, birthdayMonth, validDay).ToString("s").Replace("T", " ");
        }

        /// <summary>
        /// Empty unless the child has a name and a non-zero day.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            if (!nameChild.text.Equals(string.Empty))
            {
                if (birthdayDay != 0)
                {
                    result = nameChild.text + " : -- Birth : " + birthdayDay + ", " + birthdayMonth + ", " + birthdayYear;
                }
            }
            return result;
        }

        public Color getColorOfChild()
        {
            return colorFace.color;
        }
    }
}
