/*
 * Scrolls a tall map vertically and keeps its local y between minY and 0. OnDrag moves targetPos,
 * and Update either snaps the map to the clamped target or eases toward it when near an edge or
 * after ScrollTo. generalCollider must run first to set the bounds and turn scrolling on.
 */
using System.Collections;
using UnityEngine;

public class MapScroller : MonoBehaviour {

	public static MapScroller instance;

	public Transform _trans;

	public Vector3 targetPos = new Vector3(0,0,0);

	public float minY = 0;

	public float panelHeight = 680;

	public bool isDragLocked = false;

	private float maxHeight = 800;

	private bool isRegisterHeight = false;

	private bool minFix = false;

	public float rate = 0.1f;

	bool isFixed = false;

	bool scroller = false;

	public void LockDrag(bool locked)
	{
		isDragLocked = locked;
	}

	void Awake(){
		instance = this;
		_trans = transform;
	}


	//请求计算地图极限值
	public IEnumerator generalCollider(float minY, float maxY)
	{
		if(_trans == null)
		{
			_trans = transform;
		}
		// The lower bound comes from the map height: for minY 0 and maxY 2000, maxHeight is 2000
		// and this.minY becomes -700.
		maxHeight = maxY - minY;
		this.minY = -maxHeight + 1300;

		var collider = this._trans.gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(720, maxHeight + 200, 1);
		collider.center = new Vector3(0, (maxY - 200) / 2, 0);

		// A map no taller than the panel is pinned at the bound, and Update then does nothing.
		if (maxHeight <= panelHeight)
		{
			_trans.localPosition = new Vector3(0, this.minY, 0);
			isRegisterHeight = false;
		}else{
			isRegisterHeight = true;
		}

		yield return null;
	}
	

	void OnPress (bool isPressed)
	{

		if (!isPressed)
        {
			if (_trans.localPosition.y < minY){
					targetPos.y = minY;
	        } else if (_trans.localPosition.y > 0){
	            targetPos.y = 0;
	        }
        }
    }

	void Validate()
	{
		if (_trans.localPosition.y < minY){
			targetPos.y = minY;
		} else if (_trans.localPosition.y > 0){
			targetPos.y = 0;
		}
	}

	void Update ()
	{
		if (isRegisterHeight) {

			// Within 20 units of either bound, the map eases by rate instead of snapping, closing
			// a tenth of the gap per frame at 0.1.
			if(Mathf.Abs(_trans.localPosition.y - minY) <= 20 || Mathf.Abs(_trans.localPosition.y - 0) <= 20)
			{
				minFix = true;
			}
			else
			{
				minFix =false;
			}

			if(scroller || minFix)
			{
				_trans.localPosition += (targetPos - _trans.localPosition) * rate;
				OnPress(false);
			}
			else
			{
				Validate();
				_trans.localPosition = targetPos;
			}
		}
	}

	public void ScrollTo(Vector3 pos)
	{
		scroller = true;
		targetPos = pos;
	}

	//重置目标值
	public void Reset(Vector3 pos)
	{
		targetPos = _trans.localPosition = pos;
	}
	public virtual void OnDrag (Vector2 delta)
	{
		if (isDragLocked)
		{
			return;
		}

		scroller = false;
		targetPos.y += delta.y;
    }


}
