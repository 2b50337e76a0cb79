// Keeps the changes made to the children on this device until the account server has them: a child added
// here takes a free slot (1 to 5) as add_child<N> and new_added_child<N>; once the user is synced, every
// pending change is cleared.
namespace Selbenix.Utils
{
    public static class UpdateChildsServerPlayersPrefs
    {
        private const int MAX_CHILDREN = 5;

        public static void manageAddChildAction(string _childFirstName)
        {
            for (int i = 1; i <= MAX_CHILDREN; ++i)
            {
                if (!PlayerPrefsUtility.get("add_child" + i, false))
                {
                    PlayerPrefsUtility.set("add_child" + i, true);
                    PlayerPrefsUtility.set("new_added_child" + i, _childFirstName);
                    return;
                }
            }
        }

        public static void syncWithServerSuccessfull()
        {
            for (int i = 1; i <= MAX_CHILDREN; ++i)
            {
                foreach (string key in new[] { "delete_name_child", "old_name_child", "add_child", "new_added_child", "rename_child", "new_name_child" })
                {
                    PlayerPrefsUtility.delete(key + i);
                }
            }
        }
    }
}
