using System;

/// <summary>
/// One alert as AlertMessage shows it. Title, label and button labels are localization keys,
/// unless isLoadContentFromServer says title and label are text to show as they are.
/// </summary>
[Serializable]
public class MessageDescriptor
{
	[Serializable]
	public class Button
	{
		public bool isVisible;
		public string label;
		/// <summary>
		/// Run once when the button is pressed; cleared when the alert closes.
		/// </summary>
		[NonSerialized]
		public Action TempPressDelegate;
	}

	public AlertMessageType type;
	public string title;
	public string label;
	public bool isLoadContentFromServer;
	public Button buttonAccept = new Button();
	public Button buttonDecline = new Button();
	public Button buttonClose = new Button();

	/// <summary>
	/// Energy bar fill (0 to 1) and refill cost; the bar shows when a cost is set.
	/// </summary>
	public float barPercentageValue;
	public string fillCost;

	public MessageDescriptor()
	{
	}

	public MessageDescriptor(bool showAccept, bool showDecline, bool showClose)
	{
		buttonAccept.isVisible = showAccept;
		buttonDecline.isVisible = showDecline;
		buttonClose.isVisible = showClose;
	}
}
