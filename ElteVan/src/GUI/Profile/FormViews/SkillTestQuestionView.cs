/*
 * Stacks a question label above a text entry. Both are created lazily by their getters, so the
 * constructor's reads build them and later reads return the same instances.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Profile.FormViews
{
	public class SkillTestQuestionView: StackLayout
	{
		private Label _questionLabel;
		private TextEntryView _entry;

		public SkillTestQuestionView()
		{
			Children.Add(QuestionLabel);
			Children.Add(Entry);
		}

		public Label QuestionLabel{
			get{ 
				if (_questionLabel == null){
					_questionLabel = new Label(){ 
						HorizontalTextAlignment = TextAlignment.Start
					};
				}
				return _questionLabel;
			}
		}

		public TextEntryView Entry{
			get{ 
				if (_entry == null){
					_entry = new TextEntryView();
				}
				return _entry;
			}
		}
	}
}
