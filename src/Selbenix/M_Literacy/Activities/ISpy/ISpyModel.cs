/*
 * Adds to the word-with-grapheme model a flag telling the view whether the word cards show their
 * illustration.
 */
namespace Selbenix.M_Literacy.Activities.ISpy
{
    public class ISpyModel : ActivityWordWithGraphemeModel
	{
		public ISpyModel() { }

		#region Public Methods

        public bool displayIllustration
        {
            get;
            protected set;
        }
		
		#endregion

		protected override void hookInitModel(Activity _activity)
		{
			base.hookInitModel(_activity);
			// Enum.Parse throws if the activity name matches no ActivityName member; only
			// ISpyPictures turns illustrations on.
			ActivityName activityName = (ActivityName)System.Enum.Parse(typeof(ActivityName), _activity.name);
			displayIllustration = activityName == ActivityName.ISpyPictures;
		}
    }
}
