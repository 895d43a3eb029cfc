using UnityEngine;
using System.Collections;

/// <summary>
/// Builds cover points from the children of this object's first child and hands out the nearest
/// free one. Each cover child needs a safe spot as child 0 and a firing spot as child 1.
/// </summary>
public class EnemiesCoverPointsManager : MonoBehaviour {

	//variables
	public CoverPoint[] allPoints;	
	[HideInInspector]
	public CoverPoint selectedPoint;
	public static EnemiesCoverPointsManager instance;
	
	
	void Awake () {
        instance = this;
	}	
	
	void Start () {
        allPoints = new CoverPoint[transform.GetChild(0).childCount];
		for(int i=0;i<transform.GetChild(0).childCount;i++) {
			allPoints[i] = new CoverPoint();
			allPoints[i].Parent = transform.GetChild(0).GetChild(i);
			allPoints[i].occupied = false;
			if(allPoints[i].safePoint == null) {
				allPoints[i].safePoint = allPoints[i].Parent.GetChild(0);
			}
			if(allPoints[i].firingPoint == null) {
				allPoints[i].firingPoint = allPoints[i].Parent.GetChild(1);
			}
		}
	}
	
	
	/// <summary>
	/// Scans one point per frame and hands the result to found when the scan ends; selectedPoint
	/// keeps the last result and is null while a scan runs.
	/// </summary>
	public IEnumerator GetClosestCoverPoint(Vector3 pos, System.Action<CoverPoint> found) {
		selectedPoint = null;
		CoverPoint temp = null;
		foreach(CoverPoint point in allPoints) {
			if(!point.occupied) {
				if(temp == null) {
					temp = point;
					// The best candidate so far is held as occupied during the scan, so another
					// enemy scanning at the same time skips it.
					temp.occupied = true;
				} 	
				if(Vector3.Distance(temp.Parent.position, pos) > Vector3.Distance(point.Parent.position, pos)) {
					temp.occupied = false;
					temp = point;
					temp.occupied = true;
				}			
			}
			yield return new WaitForSeconds(0.0f);		
		}	
		if(temp == null)
        {
            // When every point is taken, the scan restarts a frame later and found is not called,
            // so waiting callers keep waiting.
            yield return null;
            StartCoroutine(GetClosestCoverPoint(pos, found));
		} else {
			selectedPoint = temp;
			selectedPoint.occupied = true;
            selectedPoint.Parent.GetComponent<LookAtTarget>().enabled = true;
            found(selectedPoint);
		}
	}
}
