/*
 * Converts strings to the letter case of the current product, or to its opposite. Letter means
 * upper case, and every other product type means lower case.
 */
using UnityEngine;

namespace TypeCaseTools {
    public static class TypeCaseSetter {
        

        public static string stringTypeCaseToPlayerPrefs(string _stringToChange) {

            

            if(GameManager.productType == NorvovelProductType.Letter)
            {
                _stringToChange = _stringToChange.ToUpper();
            }
            else
            {
                _stringToChange = _stringToChange.ToLower();
            }
            
               

            return _stringToChange;
        }



		 public static string stringTypeCaseInvertPlayerPrefs(string _stringToChange) {
		

            // The reverse of the method above: under Letter, "Chat" becomes "chat", and under any
            // other product it becomes "CHAT".
            if(GameManager.productType == NorvovelProductType.Letter)
            {
                _stringToChange = _stringToChange.ToLower();
            }
            else
            {
                _stringToChange = _stringToChange.ToUpper();
            }
            
               

            return _stringToChange;
        }


    }
}
