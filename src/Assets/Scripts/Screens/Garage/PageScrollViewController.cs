/*
 * Steps a spring-animated panel through grid rows one cell height at a time; both click handlers
 * move a shared index and rely on one refresh to set the button states and retarget the panel.
 */
using UnityEngine;

public class PageScrollViewController : MonoBehaviour {

	public UIGrid Grid;
	public UIButton ScrollUP;
	public UIButton ScrollDown;
	public SpringPanel SpringPanel;

	int _selectedIndex;
	int _numberOfGridItem;

	void Awake () {
		
		_numberOfGridItem = Grid.maxPerLine;
		RefreshButtonStatus();
	}

	public void ScrollUPButtonClicked ()
	{
		_selectedIndex++;
		
		RefreshButtonStatus();
	}

	public void ScrollDownButtonClicked ()
	{
		_selectedIndex--;

		RefreshButtonStatus();
	}

	private void RefreshButtonStatus () {
		
		// The index runs from 0 to maxPerLine - 2, so maxPerLine 5 gives 0 to 3, and with
		// cellHeight 100 the targets run from y 0 to 300; the handlers do no range check, so the
		// range rests on these button states.
		if (_selectedIndex == 0) {
			ScrollUP.isEnabled = true;
			ScrollDown.isEnabled = false;

		} else if (_selectedIndex == _numberOfGridItem - 2 ) {
			ScrollUP.isEnabled = false;
			ScrollDown.isEnabled = true;

		} else  {
			ScrollUP.isEnabled = true;
			ScrollDown.isEnabled = true;
		}
		
		SpringPanel.target = new Vector3( 0, _selectedIndex*Grid.cellHeight, 0);
		SpringPanel.enabled = true;
	}
}
