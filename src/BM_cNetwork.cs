/*
 * Runs queued network coroutines one at a time, in the order they were queued, on an object that
 * persists across scenes. It also creates a hidden loading panel and holds fixed-size parameter
 * buffers. QueueNetwork starts in Awake and runs for the object's whole life.
 */
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31.RestKit;

public partial class BM_cNetwork : MonoSingleton<BM_cNetwork> {
	public const float NET_RES_WAIT_TIME = 3.0f;
	public const float NET_RES_BUY_CASH_WAIT_TIME = 30.0f;
	public const float NET_RES_CHECKVER_WAIT_TIME = 10.0f;
	/// <summary>
	/// Sets the length of both parameter arrays, so valid indices are 0 to 999.
	/// </summary>
	private const int PARAM_CNT = 1000;

	public Queue<IEnumerator> queueNetwork = new Queue<IEnumerator>();

	_eNET_ProtocolType retry_protocol;
	public string[] arStrParams = new string[PARAM_CNT];
	public object[] arObjParamData = new object[PARAM_CNT];

	StringBuilder m_strbNetString;
	public bool bFinishGetUserInfo;
	string m_strProtocol;

	public bool bWaitResponse;
	GameObject goWait;

	int singlerecordstage;
	int multirecordstage;


	//==================================================================
	// Mono
	//==================================================================
	void Awake() {
		// Keeps the object and its pending queue alive across scene loads.
		DontDestroyOnLoad(this);
		StartCoroutine(QueueNetwork());

		// init
		m_strbNetString = new StringBuilder(string.Empty, 256);

		// Create a network wait panel
		goWait = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefab/LoadingPanel"));
		// As a child of this persistent object, the panel also survives scene changes.
		goWait.transform.parent = transform;
		goWait.transform.localPosition = Vector3.zero;
		goWait.SetActive(false);
	} // Awake

	IEnumerator QueueNetwork() {
		while (true) {
			if (queueNetwork.Count > 0) {
				// Yielding the started coroutine waits until it finishes, so queued entries never
				// overlap.
				yield return StartCoroutine(queueNetwork.Dequeue());
			} else {
				// When the queue is empty, it waits one frame before checking again.
				yield return null;
			}
		}
	} // QueueNetwork

} // class
