/*
 * Connects a Spine SkeletonAnimation to game callbacks. Init optionally sets the skin, looping and
 * starting animation, resets the skeleton, and subscribes to its event and end notifications.
 * Those notifications are then passed to the assigned delegates along with curobj and this
 * gameObject.
 */
using UnityEngine;
using Spine;
//特别的要注意avata的战斗动画，最后需要添加一个空帧，由于需要avata播完后
//返回待机状态
[ExecuteInEditMode]
[RequireComponent(typeof(SkeletonAnimation))]
[AddComponentMenu("QUANEZO/Effect Event")]
public class AnimaitionEffectEvent : MonoBehaviour {
	private SkeletonAnimation skanim;
	//mid not be null,first controller index,second controller time number
	public int mid =  - 1;
	public GameObject curobj;
	public int index =  - 1;
	public string skname =  string.Empty;

	public Global.AnimationCallBack hitCall;//动画攻击回调
	public Global.AnimationCallBack endCall;//动画结束回调
	public Global.AnimationCallBack hideCall;//avata隐藏
	public Global.AnimationCallBack showCall;//出生
	// Use this for initialization
	void Start () {
	
	}
	//找到当前gameobject的spine函数
	public void Init(string skinname="",string aniname="",bool isloop=false,bool loop=false){
		skname = skinname;
		skanim = GetComponent<SkeletonAnimation>();
		//是否更换皮肤
		if(skinname!=string.Empty){
			skanim.initialSkinName = skinname;
		}
		//是否循环
		if(isloop){
			// loop is written only when isloop is true; otherwise the component keeps its current
			// loop setting.
			skanim.loop = loop;
		}
		skanim.Reset();
		skanim.state.Event+=Event;
		skanim.state.End+=OnEnd;
		//是否执行动画
		if(aniname !=string.Empty)
			skanim.AnimationName = aniname;
	}
	//动画事件，需要笔的动画自己编辑
	void Event (Spine.AnimationState state, int trackIndex, Spine.Event e){
		//如果是攻击
		if(e.ToString() == "hit" && e.Int ==2){
			if(hitCall!=null){
				hitCall(curobj,gameObject);
			}
		}
		else if(e.ToString() == "hit" && e.Int ==3){
			if(showCall!=null){
				showCall(curobj,gameObject);
			}
		}
		else if(e.ToString() == "hit" && e.Int ==1){
			if(hitCall!=null){
				hitCall(curobj,gameObject);
			}
		}
	}
	//动画结束回调
	void OnEnd(Spine.AnimationState state,int trackIndex){
		if(endCall!=null){
			endCall(curobj,gameObject);
		}
	}
}
