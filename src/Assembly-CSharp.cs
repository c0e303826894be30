/*
 * Runs pickup behaviour for a runner game and fetches and applies an ad configuration. The pickup
 * components read TombikController's static state (currentPos, forwardCoef and the isZipzip,
 * isMagnetic, isHeadStart, isX2 and isStorm flags) every frame to spin, pull, collect or retire
 * themselves. CurvedControls writes storm brightness and thunder flashes into shared shader
 * materials. Ad JSON is parsed by Newtonsoft into AdvertiseConfig, AdvertiseItem and
 * AdvertiserItem objects, stored in GameData, and turned into Android-side flags, while AdHelper
 * picks an advertiser by weight. Two TCP clients each send a ClientRequest on a new thread: one
 * reads the reply until the peer closes and installs it as the config, and the other uses 4-byte
 * length prefixes and only logs the reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// Spins a bonus pickup and its background, and returns the object to the pool once it falls 10
/// units behind the camera.
/// </summary>
public class BonusControl : MonoBehaviour
{
	public Transform bonus;

	public Transform bonusBg;

	private GameObject cam;

	private void Start()
	{
		// Looked up by name once; Update reads its position every frame, so this object must exist
		// when Start runs.
		this.cam = GameObject.Find("Main Camera");
	}

	private void Update()
	{
		// Both turn at the same rate, scaled by frame time, so the speed holds at any frame rate:
		// the bonus turns about its up axis and the background about its forward axis.
		this.bonus.RotateAroundLocal(Vector3.up, -1f * Time.deltaTime);
		this.bonusBg.RotateAroundLocal(Vector3.forward, -1f * Time.deltaTime);
		// Distance is measured only along z. With the camera at z = 50, the bonus leaves once its
		// z is below 40.
		if (base.transform.position.z < this.cam.transform.position.z - 10f)
		{
			// Goes back to the pool rather than being destroyed, so the same object can be spawned
			// again.
			ObjectPooling.Despawn(base.gameObject);
		}
	}
}

/// <summary>
/// Destroys a credit once it is 10 units behind the player on z or has dropped below y = -5.
/// </summary>
public class CreditDynamicControl : MonoBehaviour
{
	private Transform trans;

	private void Awake()
	{
		// Cached once, because Update reads the position every frame.
		this.trans = base.transform;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// With the player at z = 100, a credit at z = 89 is removed, and so is any credit that has
		// fallen below -5, whatever its z.
		if (this.trans.position.z < TombikController.currentPos.z - 10f || this.trans.position.y < -5f)
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}
}

/// <summary>
/// Spins a credit about its up axis at twice the bonus rate, in the same direction.
/// </summary>
public class CreditRotateControl : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.transform.RotateAroundLocal(Vector3.up, -2f * Time.deltaTime);
	}
}

/// <summary>
/// Pulls a credit toward the player while zipzip or magnet mode is on, and collects it during head
/// start once the player has passed it in the same lane.
/// </summary>
public class creditControl : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class sets this back to false. Once a credit starts following, it keeps
	/// following for as long as either mode stays on.
	/// </summary>
	private bool isFollowCharacter;

	private float followVal;

	/// <summary>
	/// The follow target sits 0.5 units ahead of the player on z.
	/// </summary>
	private Vector3 offset = new Vector3(0f, 0f, 0.5f);

	private Transform trans;

	/// <summary>
	/// Makes sure a credit is counted only once during head start.
	/// </summary>
	private bool isEmit;

	private void Awake()
	{
		this.trans = base.transform;
	}

	private void Start()
	{
		this.isEmit = false;
	}

	private void Update()
	{
		this.followCharacter();
	}

	private void followCharacter()
	{
		// The base pull grows with the player's forward speed factor.
		float pull = 10f + TombikController.forwardCoef;
		if (TombikController.isZipzip || TombikController.isMagnetic)
		{
			// Zipzip grabs only a credit below the player, within 0.1 in x (the same lane), and
			// less than 10 units ahead. A credit behind the player also meets the last test.
			if (TombikController.isZipzip && TombikController.currentPos.y > this.trans.position.y && Mathf.Abs(TombikController.currentPos.x - this.trans.position.x) < 0.1f && this.trans.position.z - TombikController.currentPos.z < 10f)
			{
				this.isFollowCharacter = true;
			}
			// Magnet grabs a credit in any lane that is less than 15 units ahead.
			if (TombikController.isMagnetic && this.trans.position.z - TombikController.currentPos.z < 15f)
			{
				this.isFollowCharacter = true;
			}
			if (this.isFollowCharacter)
			{
				// A credit ahead gives a negative term, and one to the right gives a positive
				// term. With forwardCoef = 0, a credit 4 ahead and 1 to the right gives (10 - 8 +
				// 2) * 0.75 = 3, so at a 0.016 s frame the Lerp moves it 4.8% of the way.
				float behindPull = (this.trans.position.z - TombikController.currentPos.z) * -2f;
				float sidePull = (this.trans.position.x - TombikController.currentPos.x) * 2f;
				this.followVal = (pull + behindPull + sidePull) * 0.75f * Time.deltaTime;
				// Lerp clamps its fraction to 0..1, so a large pull snaps the credit onto the
				// target and never overshoots it.
				this.trans.position = Vector3.Lerp(this.trans.position, TombikController.currentPos + this.offset, this.followVal);
			}
		}
		// Head-start collection needs the credit above y = 2, in the player's lane, and passed by
		// more than 0.1 on z.
		if (TombikController.isHeadStart && !this.isEmit && this.trans.position.y > 2f && Mathf.Abs(TombikController.currentPos.x - this.trans.position.x) < 0.1f && TombikController.currentPos.z - this.trans.position.z > 0.1f)
		{
			// One credit is added, or two while x2 is active.
			GameLogic.currentCredit++;
			if (TombikController.isX2)
			{
				GameLogic.currentCredit++;
			}
			// The object is deactivated rather than destroyed, so CreditDynamicControl's removal
			// check stops running on it.
			base.gameObject.SetActive(false);
			this.isEmit = true;
		}
	}
}

/// <summary>
/// Drives two vectors on every assigned material: _QOffset, a 2D offset, and _ExColor, a grey tint.
/// The tint dims during storms and flashes to 2 for lightning.
/// </summary>
public class CurvedControls : MonoBehaviour
{
	private Vector2 Offset;

	private Vector2 newOffset;

	public float changeInterval = 10f;

	public Material[] Mats;

	/// <summary>
	/// Current brightness. 1 is normal and 0.65 is full storm.
	/// </summary>
	private float stormVal = 1f;

	/// <summary>
	/// Seconds until the next offset target is drawn. It is redrawn between 4 and 8 each time.
	/// </summary>
	private float posTimeOut = 4f;

	private bool isThunder;

	/// <summary>
	/// Alternates after every flash, so lightning comes in pairs: a random pause, a flash, a 0.05 s
	/// gap, then a second flash.
	/// </summary>
	private bool isShort;

	private float thunderVal;

	private float posTimeCount;

	private bool changePos;

	private void Start()
	{
		// The first offset change comes after a random 4 to 8 seconds.
		this.posTimeOut = UnityEngine.Random.Range(4f, 8f);
		// Starting offset, written to every material below.
		this.Offset = new Vector2(10f, -10f);
		int index = 0;
		foreach (Material material in this.Mats)
		{
			if (material)
			{
				material.SetVector("_QOffset", this.Offset);
				// A full-white tint, so materials start undimmed.
				material.SetVector("_ExColor", new Vector4(1f, 1f, 1f, 1f));
			}
			index++;
		}
	}

	private void Update()
	{
		this.controlStorm();
	}

	private void controlPosition()
	{
		this.posTimeCount += Time.deltaTime;
		if (this.posTimeCount > this.posTimeOut)
		{
			this.posTimeCount = 0f;
			this.posTimeOut = UnityEngine.Random.Range(4f, 8f);
			// New target: x between -15 and 15, y between -14 and -10.
			this.newOffset = new Vector2(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(-10f, -14f));
			this.changePos = true;
		}
		if (this.changePos)
		{
			// Tested before this frame's step, so the offset still moves once more after it gets
			// within 0.1 on both axes.
			if (Mathf.Abs(this.Offset.x - this.newOffset.x) <= 0.1f && Mathf.Abs(this.Offset.y - this.newOffset.y) <= 0.1f)
			{
				this.changePos = false;
			}
			// Moves 0.9 * deltaTime of the remaining gap each frame, so the offset slows as it
			// nears the target.
			this.Offset = Vector2.Lerp(this.Offset, this.newOffset, 0.9f * Time.deltaTime);
			this.setPos(this.Offset);
		}
	}

	private void controlStorm()
	{
		float target = 0f;
		if (TombikController.isStorm)
		{
			target = 0.65f;
		}
		else
		{
			target = 1f;
		}
		// Eases brightness toward 0.65 in a storm and 1 otherwise. Materials are written while it
		// is still more than 0.05 from the target, then once at the target.
		this.stormVal = Mathf.Lerp(this.stormVal, target, 3f * Time.deltaTime);
		if (Mathf.Abs(this.stormVal - target) > 0.05f)
		{
			this.setColor(this.stormVal);
		}
		else if (this.stormVal != target)
		{
			// Snaps to the exact target, so later frames skip writing the materials until the
			// target changes.
			this.stormVal = target;
			this.setColor(target);
		}
		if (TombikController.isStorm)
		{
			if (!this.isThunder)
			{
				this.thunderVal += Time.deltaTime;
				// The limit is drawn again every frame. The pause ends on the first frame the
				// count beats a fresh draw, which is never before 2 s and always by 6 s.
				float flashWait = UnityEngine.Random.Range(2f, 6f);
				if (this.isShort)
				{
					flashWait = 0.05f;
				}
				if (this.thunderVal > flashWait)
				{
					this.thunderVal = 0f;
					this.isThunder = true;
					// A tint of 2 makes the materials brighter than normal for the flash.
					this.setColor(2f);
				}
			}
			else
			{
				this.thunderVal += Time.deltaTime;
				// The flash lasts just over 0.05 s. After it, the tint goes back to the storm
				// brightness.
				if (this.thunderVal > 0.05f)
				{
					this.isThunder = false;
					this.thunderVal = 0f;
					this.isShort = !this.isShort;
					this.setColor(target);
				}
			}
		}
		else
		{
			// Leaving the storm resets the pause. A flash that is still lit is cut off at normal
			// brightness.
			this.thunderVal = 0f;
			if (this.isThunder)
			{
				this.isThunder = false;
				this.setColor(1f);
			}
		}
	}

	/// <summary>
	/// Skips missing or destroyed materials, using Unity's boolean check on objects.
	/// </summary>
	private void setPos(Vector2 v)
	{
		foreach (Material material in this.Mats)
		{
			if (material)
			{
				material.SetVector("_QOffset", v);
			}
		}
	}

	/// <summary>
	/// Writes the same value to red, green and blue and keeps alpha at 1.
	/// </summary>
	private void setColor(float val)
	{
		foreach (Material material in this.Mats)
		{
			if (material)
			{
				material.SetVector("_ExColor", new Vector4(val, val, val, 1f));
			}
		}
	}
}

public class AdHelper : MonoBehaviour
{
	/// <summary>
	/// Weighted pick: each advertiser's display percentage is its weight, and the weights need not
	/// add up to 100. With weights 50, 30 and 20 and a roll of 65, subtracting 50 leaves 15 and
	/// subtracting 30 leaves -15, so index 1 is chosen. A weight of 0 wins only if the roll has
	/// already reached zero by that entry.
	/// </summary>
	public static AdvertiserItem getWeightedRandomAd(List<AdvertiserItem> ads)
	{
		double totalWeight = 0.0;
		foreach (AdvertiserItem advertiserItem in ads)
		{
			totalWeight += advertiserItem.getDisplayPercentage();
		}
		int chosenIndex = -1;
		System.Random random = new System.Random();
		// The roll is uniform in [0, total weight).
		double roll = random.NextDouble() * totalWeight;
		Debug.Log("ads count:" + ads.Count);
		Debug.Log("random:" + roll);
		Debug.Log("total weight:" + totalWeight);
		for (int i = 0; i < ads.Count; i++)
		{
			roll -= ads[i].getDisplayPercentage();
			if (roll <= 0.0)
			{
				chosenIndex = i;
				break;
			}
		}
		Debug.Log("random index:" + chosenIndex);
		// If the list is empty, or the weights add up to less than zero, no index is chosen and
		// there is no advertiser to show.
		return (chosenIndex < 0) ? null : ads[chosenIndex];
	}

	public static AdvertiserItem getWeightedRandomAdWithExclude(List<AdvertiserItem> ads, string exclude)
	{
		// Removes every entry with the excluded name from the caller's own list, not from a copy,
		// before weighting.
		ads.RemoveAll((AdvertiserItem x) => x.getName().Equals(exclude));
		double totalWeight = 0.0;
		foreach (AdvertiserItem advertiserItem in ads)
		{
			totalWeight += advertiserItem.getDisplayPercentage();
		}
		int chosenIndex = -1;
		System.Random random = new System.Random();
		double roll = random.NextDouble() * totalWeight;
		Debug.Log("ads count:" + ads.Count);
		Debug.Log("random:" + roll);
		Debug.Log("total weight:" + totalWeight);
		for (int i = 0; i < ads.Count; i++)
		{
			roll -= ads[i].getDisplayPercentage();
			if (roll <= 0.0)
			{
				chosenIndex = i;
				break;
			}
		}
		Debug.Log("random index:" + chosenIndex);
		// As in the plain pick, nothing is chosen when nothing is left after the exclusion, e.g.
		// from a list holding only the excluded name.
		return (chosenIndex < 0) ? null : ads[chosenIndex];
	}
}

/// <summary>
/// Root of the ad configuration JSON. The "adverts" array holds one item per placement type.
/// </summary>
public class AdvertiseConfig
{
	[JsonProperty("adverts")]
	private List<AdvertiseItem> advertiseItems = new List<AdvertiseItem>();

	public AdvertiseConfig()
	{
	}

	public AdvertiseConfig(List<AdvertiseItem> advertiseItems)
	{
		this.advertiseItems = advertiseItems;
	}

	public List<AdvertiseItem> getAdvertiseItems()
	{
		return this.advertiseItems;
	}

	public AdvertiseItem getAdvertiseItemByType(string type)
	{
		// Returns the first item whose type matches exactly, or null if there is none.
		return this.getAdvertiseItems().Find((AdvertiseItem item) => item.getAdvertiseType().Equals(type));
	}

	public void setAdvertiseItems(List<AdvertiseItem> advertiseItems)
	{
		this.advertiseItems = advertiseItems;
	}
}

/// <summary>
/// Settings for one ad placement type: whether it shows, its pattern, the advertisers it can use,
/// and any in-house ad details.
/// </summary>
public class AdvertiseItem
{
	[JsonProperty("advertise_type")]
	private string advertiseType;

	[JsonProperty("display_status")]
	private bool displayStatus;

	[JsonProperty("display_pattern")]
	private string displayPattern;

	[JsonProperty("advertisers")]
	private List<AdvertiserItem> advertiserItems = new List<AdvertiserItem>();

	[JsonProperty("inhouse_detail")]
	private List<InHouseItemDetail> inhouseDetailList = new List<InHouseItemDetail>();

	public AdvertiseItem()
	{
	}

	public AdvertiseItem(string advertiseType, bool displayStatus, List<AdvertiserItem> advertiserItems)
	{
		this.advertiseType = advertiseType;
		this.displayStatus = displayStatus;
		this.advertiserItems = advertiserItems;
	}

	public AdvertiseItem(string advertiseType, bool displayStatus, List<AdvertiserItem> advertiserItems, string displayPattern)
	{
		this.advertiseType = advertiseType;
		this.displayStatus = displayStatus;
		this.advertiserItems = advertiserItems;
		this.displayPattern = displayPattern;
	}

	public AdvertiseItem(string advertiseType, bool displayStatus, List<AdvertiserItem> advertiserItems, string displayPattern, List<InHouseItemDetail> inhouseDetailList)
	{
		this.advertiseType = advertiseType;
		this.displayStatus = displayStatus;
		this.advertiserItems = advertiserItems;
		this.displayPattern = displayPattern;
		this.inhouseDetailList = inhouseDetailList;
	}

	public string getDisplayPattern()
	{
		return this.displayPattern;
	}

	public void setDisplayPattern(string displayPattern)
	{
		this.displayPattern = displayPattern;
	}

	public string getAdvertiseType()
	{
		return this.advertiseType;
	}

	public void setAdvertiseType(string advertiseType)
	{
		this.advertiseType = advertiseType;
	}

	public bool getDisplayStatus()
	{
		return this.displayStatus;
	}

	public void setInhouseList(List<InHouseItemDetail> inHouseItemDetail)
	{
		this.inhouseDetailList = inHouseItemDetail;
	}

	public List<InHouseItemDetail> getInHouseDetailList()
	{
		return this.inhouseDetailList;
	}

	public void setDisplayStatus(bool displayStatus)
	{
		this.displayStatus = displayStatus;
	}

	public List<AdvertiserItem> getAdvertiserItems()
	{
		return this.advertiserItems;
	}

	public void setAdvertiserItems(List<AdvertiserItem> advertiserItems)
	{
		this.advertiserItems = advertiserItems;
	}

	public AdvertiserItem getAdvertiserByName(string name)
	{
		// Returns the first advertiser whose name matches exactly, or null if there is none.
		return this.getAdvertiserItems().Find((AdvertiserItem x) => x.getName().Equals(name));
	}
}

/// <summary>
/// One advertiser's settings for a placement. The display percentage is the weight AdHelper draws
/// with.
/// </summary>
public class AdvertiserItem
{
	[JsonProperty("name")]
	private string name;

	[JsonProperty("init_id")]
	private string initID;

	[JsonProperty("display_percentage")]
	private int displayPercentage;

	[JsonProperty("display_status")]
	private bool displayStatus;

	[JsonProperty("soft_mode")]
	private bool softMode;

	[JsonProperty("hard_mode")]
	private bool hardMode;

	public AdvertiserItem()
	{
	}

	public AdvertiserItem(string name, string initID, int displayPercentage, bool displayStatus, bool softMode, bool hardMode)
	{
		this.name = name;
		this.initID = initID;
		this.displayPercentage = displayPercentage;
		this.displayStatus = displayStatus;
		this.softMode = softMode;
		this.hardMode = hardMode;
	}

	public bool getSoftMode()
	{
		return this.softMode;
	}

	public void setSoftMode(bool softMode)
	{
		this.softMode = softMode;
	}

	public bool getHardMode()
	{
		return this.hardMode;
	}

	public void setHardMode(bool hardMode)
	{
		this.hardMode = hardMode;
	}

	public bool getDisplayStatus()
	{
		return this.displayStatus;
	}

	public void setDisplayStatus(bool displayStatus)
	{
		this.displayStatus = displayStatus;
	}

	public string getName()
	{
		return this.name;
	}

	public void setName(string name)
	{
		this.name = name;
	}

	public string getInitID()
	{
		return this.initID;
	}

	public void setInitID(string initID)
	{
		this.initID = initID;
	}

	public int getDisplayPercentage()
	{
		return this.displayPercentage;
	}

	public void setDisplayPercentage(int displayPercentage)
	{
		this.displayPercentage = displayPercentage;
	}
}

/// <summary>
/// Link and icon images for one in-house ad entry.
/// </summary>
public class InHouseItemDetail
{
	[JsonProperty("inhouse_url")]
	private string inhouseUrl;

	[JsonProperty("inhouse_icon")]
	private string inhouseIcon;

	[JsonProperty("inhouse_icon_hoover")]
	private string inhouseIconHoover;

	public string getInhouseUrl()
	{
		return this.inhouseUrl;
	}

	public void setInhouseUrl(string inhouseUrl)
	{
		this.inhouseUrl = inhouseUrl;
	}

	public string getInhouseIcon()
	{
		return this.inhouseIcon;
	}

	public void setInhouseIcon(string inhouseIcon)
	{
		this.inhouseIcon = inhouseIcon;
	}

	public string getInhouseIconHoover()
	{
		return this.inhouseIconHoover;
	}

	public void setInhouseIconHoover(string inhouseIconHoover)
	{
		this.inhouseIconHoover = inhouseIconHoover;
	}
}

public class ADListener : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Awake()
	{
		// Keeps this object alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
	}

	/// <summary>
	/// Takes a ServerResponse JSON string whose data field holds the ad configuration as JSON text.
	/// The raw text is saved, parsed, made current, and used to set the Android-side disable flags
	/// for the "Interstail" and "Banner" placements.
	/// </summary>
	public void updateCurrentAdConfig(string config)
	{
		if (config == null || config.Equals(string.Empty))
		{
			return;
		}
		ServerResponse serverResponse = JsonConvert.DeserializeObject<ServerResponse>(config);
		if (serverResponse.getData() != null)
		{
			// The raw configuration text is saved under "ad_config" and flushed to disk before it
			// is parsed.
			PlayerPrefs.SetString("ad_config", serverResponse.getData());
			PlayerPrefs.Save();
			Debug.Log("loaded from disk changed");
			GameData.serverAdConfig = JsonConvert.DeserializeObject<AdvertiseConfig>(serverResponse.getData());
			if (GameData.serverAdConfig != null)
			{
				GameData.currentAdConfig = GameData.serverAdConfig;
				AdvertiseItem interstailItem = GameData.currentAdConfig.getAdvertiseItemByType("Interstail");
				// The flag is "false" only when the placement is on and the "ADMob" advertiser
				// within it is on. In every other case it is "true".
				if (interstailItem.getDisplayStatus())
				{
					if (interstailItem.getAdvertiserByName("ADMob").getDisplayStatus())
					{
						Debug.Log("disableinterfalse");
						GameData.CallAndroidMethodCurrentActivity("setADMobInterstailDisable", "false");
					}
					else
					{
						Debug.Log("disableintertrue");
						GameData.CallAndroidMethodCurrentActivity("setADMobInterstailDisable", "true");
					}
				}
				else
				{
					GameData.CallAndroidMethodCurrentActivity("setADMobInterstailDisable", "true");
				}
				// Disabled advertisers are dropped from the interstitial list only after its flag
				// is set. The banner list keeps its disabled entries.
				interstailItem.getAdvertiserItems().RemoveAll((AdvertiserItem x) => x.getDisplayStatus().Equals(false));
				AdvertiseItem bannerItem = GameData.currentAdConfig.getAdvertiseItemByType("Banner");
				if (bannerItem.getDisplayStatus())
				{
					if (bannerItem.getAdvertiserByName("ADMob").getDisplayStatus())
					{
						GameData.CallAndroidMethodCurrentActivity("setADMobBannerDisable", "false");
					}
					else
					{
						GameData.CallAndroidMethodCurrentActivity("setADMobBannerDisable", "true");
					}
				}
				else
				{
					GameData.CallAndroidMethodCurrentActivity("setADMobBannerDisable", "true");
				}
			}
		}
	}
}

/// <summary>
/// State for one reply: a 256-byte buffer reused by each read, the text decoded so far, and the
/// socket being read.
/// </summary>
public class StateObject
{
	public const int BufferSize = 256;

	public byte[] buffer = new byte[StateObject.BufferSize];

	public StringBuilder sb = new StringBuilder();

	public Socket workSocket;
}

public class AsynchronousClient
{
	private const int port = 5017;

	/// <summary>
	/// The ad-config server's address for both socket clients; AD_SERVER_ADDRESS overrides it.
	/// </summary>
	public static string serverAddress = Environment.GetEnvironmentVariable("AD_SERVER_ADDRESS") ?? "192.168.1.177";

	/// <summary>
	/// Each event marks one step of a request as done: connect, send or receive. The worker thread
	/// waits on each in turn.
	/// </summary>
	private static ManualResetEvent connectDone = new ManualResetEvent(false);

	private static ManualResetEvent sendDone = new ManualResetEvent(false);

	private static ManualResetEvent receiveDone = new ManualResetEvent(false);

	private static string response = string.Empty;

	/// <summary>
	/// Held by a request from its connect to its end, because the events and the response above
	/// are shared: requests run one at a time.
	/// </summary>
	private static object requestLock = new object();

	/// <summary>
	/// Starts a new thread for every call. Threads that overlap queue on requestLock and run one
	/// after another.
	/// </summary>
	public static void sendData(object request)
	{
		new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(AsynchronousClient.StartClient)).Start(request);
	}

	private static void StartClient(object data)
	{
		Socket socket = null;
		Monitor.Enter(AsynchronousClient.requestLock);
		try
		{
			// An address that cannot be parsed throws here and is only logged.
			IPAddress address = IPAddress.Parse(AsynchronousClient.serverAddress);
			IPEndPoint remoteEP = new IPEndPoint(address, AsynchronousClient.port);
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// Each wait runs on this worker thread, not the Unity main thread. The events and the
			// response are static, so each request resets them before it starts.
			AsynchronousClient.connectDone.Reset();
			AsynchronousClient.sendDone.Reset();
			AsynchronousClient.receiveDone.Reset();
			AsynchronousClient.response = string.Empty;
			socket.BeginConnect(remoteEP, new AsyncCallback(AsynchronousClient.ConnectCallback), socket);
			AsynchronousClient.connectDone.WaitOne();
			// On a failed connect the request ends here, and the finally block closes the socket
			// and releases the lock.
			if (!socket.Connected)
			{
				return;
			}
			// The argument must be a ClientRequest; any other type throws on the cast and is
			// logged.
			string requestJson = JsonConvert.SerializeObject((ClientRequest)data);
			AsynchronousClient.Send(socket, requestJson);
			AsynchronousClient.sendDone.WaitOne();
			// Reading starts only after the send has been signalled, so the request is handed to
			// the socket before the reply is read.
			AsynchronousClient.Receive(socket);
			AsynchronousClient.receiveDone.WaitOne();
			Debug.Log(AsynchronousClient.response);
			// If nothing was received, response is empty and the parse below fails.
			ServerResponse serverResponse = JsonConvert.DeserializeObject<ServerResponse>(AsynchronousClient.response);
			// The data field is itself JSON text, so it is parsed a second time into the
			// configuration.
			GameData.serverAdConfig = JsonConvert.DeserializeObject<AdvertiseConfig>(serverResponse.getData());
			if (GameData.serverAdConfig != null)
			{
				GameData.currentAdConfig = GameData.serverAdConfig;
				// Drops disabled interstitial advertisers, as ADListener does. This path sets no
				// Android flags and saves nothing to PlayerPrefs.
				GameData.currentAdConfig.getAdvertiseItemByType("Interstail").getAdvertiserItems().RemoveAll((AdvertiserItem x) => x.getDisplayStatus().Equals(false));
			}
			socket.Shutdown(SocketShutdown.Both);
			socket.Close();
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
		finally
		{
			if (socket != null)
			{
				socket.Close();
			}
			Monitor.Exit(AsynchronousClient.requestLock);
		}
	}

	/// <summary>
	/// Runs on a thread-pool thread and always signals connectDone, so StartClient never waits
	/// forever on the connect.
	/// </summary>
	private static void ConnectCallback(IAsyncResult ar)
	{
		try
		{
			Socket socket = (Socket)ar.AsyncState;
			socket.EndConnect(ar);
			Debug.Log("Socket connected to " + socket.RemoteEndPoint.ToString());
			AsynchronousClient.connectDone.Set();
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
			// A failed connection lets StartClient go on too; it finds the socket not connected.
			AsynchronousClient.connectDone.Set();
		}
	}

	/// <summary>
	/// Starts the first read. If that throws, receiveDone is set at once, so StartClient goes on
	/// with an empty response.
	/// </summary>
	private static void Receive(Socket client)
	{
		try
		{
			StateObject stateObject = new StateObject();
			stateObject.workSocket = client;
			client.BeginReceive(stateObject.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(AsynchronousClient.ReceiveCallback), stateObject);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
			AsynchronousClient.receiveDone.Set();
		}
	}

	/// <summary>
	/// Keeps issuing reads until one returns 0 bytes, which means the peer closed the connection.
	/// That close is the only end-of-reply marker.
	/// </summary>
	private static void ReceiveCallback(IAsyncResult ar)
	{
		try
		{
			StateObject stateObject = (StateObject)ar.AsyncState;
			Socket workSocket = stateObject.workSocket;
			int bytesRead = workSocket.EndReceive(ar);
			if (bytesRead > 0)
			{
				// Each chunk of up to 256 bytes is decoded and appended to the text so far.
				stateObject.sb.Append(Encoding.UTF8.GetString(stateObject.buffer, 0, bytesRead));
				workSocket.BeginReceive(stateObject.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(AsynchronousClient.ReceiveCallback), stateObject);
			}
			else
			{
				// A reply of one character or less is ignored and the response stays empty.
				if (stateObject.sb.Length > 1)
				{
					AsynchronousClient.response = stateObject.sb.ToString();
				}
				AsynchronousClient.receiveDone.Set();
			}
		}
		catch (Exception ex)
		{
			// A receive error ends the reply too; what came before it is not kept as the response.
			Debug.Log(ex.ToString());
			AsynchronousClient.receiveDone.Set();
		}
	}

	/// <summary>
	/// Sends the request as UTF-8 with no length prefix or delimiter.
	/// </summary>
	private static void Send(Socket client, string data)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		client.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(AsynchronousClient.SendCallback), client);
	}

	/// <summary>
	/// Sets sendDone even when the send throws, so StartClient moves on to receiving either way.
	/// </summary>
	private static void SendCallback(IAsyncResult ar)
	{
		try
		{
			Socket socket = (Socket)ar.AsyncState;
			int bytesSent = socket.EndSend(ar);
			AsynchronousClient.sendDone.Set();
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
			AsynchronousClient.sendDone.Set();
		}
	}
}

/// <summary>
/// A request sent as JSON with short keys: "c" for the command, written as its enum name; "pck" for
/// the package name; "vc" for the version code.
/// </summary>
public class ClientRequest
{
	[JsonConverter(typeof(StringEnumConverter)), JsonProperty("c")]
	private RequestCommand command;

	[JsonProperty("pck")]
	private string packageName;

	[JsonProperty("vc")]
	private int versionCode = 9;

	public ClientRequest(int versionCode)
	{
		this.versionCode = versionCode;
	}

	public RequestCommand getCommand()
	{
		return this.command;
	}

	public void setCommand(RequestCommand command)
	{
		this.command = command;
	}

	public string getPackageName()
	{
		return this.packageName;
	}

	public void setPackageName(string packageName)
	{
		this.packageName = packageName;
	}

	public int getVersionCode()
	{
		return this.versionCode;
	}

	public void setVersionCode(int versionCode)
	{
		this.versionCode = versionCode;
	}
}

/// <summary>
/// An exception that carries a ResponseMessage and optional text. createResponse turns it into a
/// ServerResponse.
/// </summary>
public class EResponseMessage : Exception
{
	private static long serialVersionUID = -209751616836564988L;

	private ResponseMessage responseMessage;

	private string message;

	public EResponseMessage(ResponseMessage responseMessage)
	{
		this.responseMessage = responseMessage;
	}

	public EResponseMessage(ResponseMessage responseMessage, string message)
	{
		this.responseMessage = responseMessage;
		this.message = message;
	}

	public ResponseMessage getResponseMessage()
	{
		return this.responseMessage;
	}

	public void setResponseMessage(ResponseMessage responseMessage)
	{
		this.responseMessage = responseMessage;
	}

	public string getMessage()
	{
		// Falls back to "0" when no text was given.
		return (this.message == null) ? "0" : this.message;
	}

	public void setMessage(string message)
	{
		this.message = message;
	}

	public ServerResponse createResponse()
	{
		return new ServerResponse(this);
	}
}

/// <summary>
/// A server reply with short JSON keys: "i" for the request id, "s" for success, "m" for the
/// message code, "d" for the data text and "x" for extra data. The constructors that take a message
/// set success only when that message is OK. The constructors that take a boolean set the message
/// to OK only when success is true.
/// </summary>
public class ServerResponse
{
	[JsonProperty("i")]
	private long ClientRequestId;

	[JsonProperty("s")]
	private bool success;

	[JsonProperty("m")]
	private ResponseMessage message;

	[JsonProperty("d")]
	private string data;

	[JsonProperty("x")]
	private string exData;

	/// <summary>
	/// This private field has no JsonProperty, so Json.NET's default rules leave it out of the
	/// JSON.
	/// </summary>
	private List<int> updates;

	public ServerResponse()
	{
	}

	public ServerResponse(bool success)
	{
		this.success = success;
		if (success)
		{
			this.message = ResponseMessage.OK;
		}
	}

	public ServerResponse(bool success, ResponseMessage message)
	{
		this.success = success;
		this.message = message;
	}

	public ServerResponse(bool success, ResponseMessage message, string data)
	{
		this.success = success;
		this.message = message;
		this.data = data;
	}

	public ServerResponse(bool success, string data)
	{
		this.success = success;
		this.data = data;
		if (success)
		{
			this.message = ResponseMessage.OK;
		}
	}

	public ServerResponse(ResponseMessage message)
	{
		this.message = message;
		this.success = (message == ResponseMessage.OK);
	}

	public ServerResponse(EResponseMessage eResponseMessage)
	{
		this.message = eResponseMessage.getResponseMessage();
		this.success = (this.message == ResponseMessage.OK);
		// Data becomes the exception's text, or "0" when it has none.
		this.data = eResponseMessage.getMessage();
	}

	public ServerResponse(ResponseMessage message, string data)
	{
		this.message = message;
		this.data = data;
		this.success = (this.message == ResponseMessage.OK);
	}

	public ServerResponse(bool success, string data, string exData)
	{
		this.success = success;
		this.data = data;
		this.exData = exData;
		if (success)
		{
			this.message = ResponseMessage.OK;
		}
	}

	public bool isSuccess()
	{
		return this.success;
	}

	public void setSuccess(bool success)
	{
		this.success = success;
	}

	public ResponseMessage getMessage()
	{
		return this.message;
	}

	public void setMessage(ResponseMessage failedMessage)
	{
		this.message = failedMessage;
	}

	public string getData()
	{
		return this.data;
	}

	public void setData(string data)
	{
		this.data = data;
	}

	public List<int> getUpdates()
	{
		return this.updates;
	}

	public void setUpdates(List<int> updates)
	{
		this.updates = updates;
	}

	public string getExData()
	{
		return this.exData;
	}

	public void setExData(string exData)
	{
		this.exData = exData;
	}

	public long getClientRequestId()
	{
		return this.ClientRequestId;
	}

	public void setClientRequestId(long clientRequestId)
	{
		this.ClientRequestId = clientRequestId;
	}
}

public class SynchronousSocketClient
{
	public static void sendToServer(ClientRequest req)
	{
		new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SynchronousSocketClient.Connect)).Start(req);
	}

	/// <summary>
	/// Frames both directions with a 4-byte length prefix and logs the reply text. The reply is not
	/// stored anywhere.
	/// </summary>
	public static void Connect(object clientRequest)
	{
		Socket socket = null;
		try
		{
			IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(AsynchronousClient.serverAddress), 5017);
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket.Connect(remoteEP);
			Debug.Log("before sending...");
			// The request is serialized twice with the same result, so this count equals the
			// length of the byte array below.
			int byteCount = Encoding.UTF8.GetByteCount(JsonConvert.SerializeObject((ClientRequest)clientRequest));
			byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject((ClientRequest)clientRequest));
			// BitConverter uses the machine's byte order, so the server must read the prefix in
			// that same order.
			byte[] lengthPrefix = BitConverter.GetBytes(byteCount);
			socket.Send(lengthPrefix);
			socket.Send(bytes);
			Debug.Log("before reading...");
			byte[] lengthBytes = new byte[4];
			socket.Receive(lengthBytes);
			int length = BitConverter.ToInt32(lengthBytes, 0);
			// A negative length ends the request. A length of 0 skips the read loop and gives an
			// empty reply.
			if (length < 0)
			{
				Debug.Log("Client received invalid length: " + length);
				socket.Close();
				return;
			}
			MemoryStream memoryStream = new MemoryStream();
			byte[] chunk = new byte[1024];
			// Reads in pieces of up to 1024 bytes until length bytes have arrived. For length = 2500
			// the pieces are 1024, 1024 and 452. If the peer closes early, the loop stops with a
			// partial body.
			while (memoryStream.Length < length)
			{
				int count = (int)Math.Min(chunk.Length, length - memoryStream.Length);
				int bytesRead = socket.Receive(chunk, 0, count, SocketFlags.None);
				if (bytesRead <= 0)
				{
					break;
				}
				memoryStream.Write(chunk, 0, bytesRead);
			}
			// The whole body is decoded as UTF-8 in one step, so characters split across reads
			// come out intact.
			string reply = Encoding.UTF8.GetString(memoryStream.ToArray());
			Debug.Log("Client received: " + reply);
			socket.Close();
		}
		catch (ArgumentNullException ex)
		{
			Debug.Log(string.Format("ArgumentNullException: {0}", ex));
		}
		catch (SocketException ex)
		{
			Debug.Log(string.Format("SocketException: {0}", ex));
		}
		catch (Exception ex)
		{
			Debug.Log(string.Format("Unexpected exception: {0}", ex));
		}
		finally
		{
			if (socket != null)
			{
				socket.Close();
			}
		}
	}

	/// <summary>
	/// Sends the request as UTF-16 with no length prefix, then makes a single read of up to 1024
	/// bytes, decodes it as ASCII and logs it.
	/// </summary>
	private static void StartClient(object clientRequest)
	{
		byte[] replyBuffer = new byte[1024];
		try
		{
			IPAddress address = IPAddress.Parse(AsynchronousClient.serverAddress);
			int port = 5017;
			IPEndPoint remoteEP = new IPEndPoint(address, port);
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.Connect(remoteEP);
				Debug.Log("Socket connected to " + socket.RemoteEndPoint.ToString());
				Debug.Log(JsonConvert.SerializeObject((ClientRequest)clientRequest));
				// Encoding.Unicode is UTF-16 little-endian, so each character takes at least two
				// bytes.
				byte[] bytes = Encoding.Unicode.GetBytes(JsonConvert.SerializeObject((ClientRequest)clientRequest));
				int bytesSent = socket.Send(bytes);
				// One Receive call returns only what has arrived so far, up to the buffer's 1024
				// bytes.
				int bytesReceived = socket.Receive(replyBuffer);
				Debug.Log("Echoed test = " + Encoding.ASCII.GetString(replyBuffer, 0, bytesReceived));
				socket.Shutdown(SocketShutdown.Both);
				socket.Close();
			}
			catch (ArgumentNullException ex)
			{
				Debug.Log("ArgumentNullException : " + ex.ToString());
			}
			catch (SocketException ex)
			{
				Debug.Log("SocketException : " + ex.ToString());
			}
			catch (Exception ex)
			{
				Debug.Log("Unexpected exception : " + ex.ToString());
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}
}
