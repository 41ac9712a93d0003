/*
 * Slot button that shows an animation name on its sprite and a name on its label, and switches its
 * frame sprite between a selected and a gray look. It starts unselected.
 */
using UnityEngine;

//点击脸型后实例出该脚本代表的button
public class ButtonSlot : MonoBehaviour {
	public UILabel label;
	public UISprite sprite;
	public UISprite boxe;
	//实例化buttong事下规则
	public void setSlot(string animationName){
		sprite.spriteName = animationName;
	}
	//选中这个button后出现的效果
	public void selectSlot() {
		boxe.spriteName = "SelectBoxe";
	}
	//不选中这个button后的效果
	public void uncheckSlot() {
		boxe.spriteName = "GrayBoxe";
	}
	//实例button的名称
	public void setSlotName(string slotName) {
		label.text = slotName;
	}	

	void Start () {
		uncheckSlot ();
	}

}
