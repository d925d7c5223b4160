// Stand-in for the ads service: no ads are shown. Its fields hold what a fresh install has: no
// share made and no share bonus.
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance;
	public bool IsShared = false;
	public int shareBonus = 0;

	void Awake ()
	{
		Instance = this;
	}
}
