/*
 * Drives the tweened UI of a gacha screen: panel entry and exit, box opening, the buy button, the
 * revealed item's rarity and name, and the coin count read from GameManager. Parts are shown and
 * hidden by scaling them between zero and one rather than by activating them. Start hides Info,
 * and UpdateNames later scales it in. chestCost and currentTier hold the shown chest's values only
 * after UpdateChestInfo has run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GatchaPanel : MonoBehaviour {

	public Transform gatchaTransform;
	public Transform gatchaBack;
	public Transform icon;
	public TextMeshProUGUI rarity;
	public TextMeshProUGUI name;
	public GameObject Info;
	public Image rarityBG;
	public TextMeshProUGUI chestName;
	public TextMeshProUGUI chestSubName;
	public TextMeshProUGUI chestOpenCost;
	public GameObject chestButton;
	public RectTransform coinMenu;
	public TextMeshProUGUI wobbleCoinAmount;

	public int chestCost;
	public GatchaOpening.Tier currentTier;

	// Use this for initialization
	void Start () {

		// Kept hidden until UpdateNames scales it in.
		Info.transform.localScale = Vector3.zero;

	}
	
	// Update is called once per frame
	void Update () {

		

		
	}

	public void UpdateIconPlace(Vector3 pos)
	{
		// Viewport coordinates run from 0 to 1, so they are scaled to pixels, and y is stretched a
		// further 1.5 times; for example, viewport (0.5, 0.4) on a 1080x1920 screen gives (540,
		// 1152).
		var screenPos = Camera.main.WorldToViewportPoint(pos);
		var iconPos = new Vector2(
			screenPos.x * Screen.width,
			screenPos.y * Screen.height*1.5f
		);

		icon.position = iconPos;
	}

	public void BringInPanel()
	{
		// The delays stagger the entry: the box at 0.2 s, the titles at 0.3 and 0.5 s, and the
		// backing and coin menu at 0.4 and 0.5 s.
		gatchaTransform.DOScale(Vector3.one * 1.5f, 1f).SetDelay(0.2f).SetEase(Ease.OutElastic, 2, 2);
		gatchaBack.DOScale(Vector3.one, 1f).SetDelay(0.4f).SetEase(Ease.OutElastic);

		chestName.rectTransform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
		chestSubName.rectTransform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.5f);
		coinMenu.DOAnchorPosX(50f, 1.5f).SetEase(Ease.OutSine).SetDelay(0.5f);

		wobbleCoinAmount.text = GameManager.Instance.coinCountMain.ToString();

	}

	public void ClosePanel()
	{
		chestName.rectTransform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
		chestSubName.rectTransform.DOScale(0f, 0.3f).SetEase(Ease.InBack);

		gatchaTransform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
		gatchaBack.DOScale(0f, 0.3f).SetEase(Ease.InBack);

		coinMenu.DOAnchorPosX(-300f, 0.3f).SetEase(Ease.OutElastic);

		HideBuyChest();

		Info.transform.DOScale(0f, 0.3f);

	}

	public void UpdateGatchaCoinDisplay()
	{
		wobbleCoinAmount.text = GameManager.Instance.coinCountMain.ToString();
	}

	public void OpenGatchaBox()
	{
		// Completing any running scale tween first stops it from overwriting the zero scale set on
		// the next line.
		gatchaBack.DOComplete();
		gatchaBack.localScale = Vector3.zero;
		gatchaTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
	}


	public void UpdateNames(PenguinSuit.Type t)
	{
		Info.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

		var pd = PenguinData.Instance.PenguinInfo(t);
		rarityBG.color = Tunables.Instance.GetRarityTabColor(pd.rarity);	
		rarity.text = pd.rarity.ToString();
		name.text = pd.name;
	}

	public void ShowBackAfterBuy()
	{
		gatchaBack.DOScale(Vector3.one, 1f).SetDelay(0.4f).SetEase(Ease.OutElastic);
	}

	public void ShowBuyChest()
	{
		chestButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
	}

	public void HideBuyChest()
	{
		// This uses the same completion step as OpenGatchaBox, so a grow tween started by
		// ShowBuyChest cannot bring the button back.
		chestButton.transform.DOComplete();
		chestButton.transform.localScale = Vector3.zero;
	}

	public void HideChestName()
	{
		chestName.text = string.Empty;
		chestSubName.text = string.Empty;
	}

	public void UpdateChestInfo(GatchaOpening go)
	{
		chestName.text = go.chestTitle;
		chestSubName.text = go.chestSubTitle;
		chestOpenCost.text = go.Cost().ToString();
		// The price and tier are cached so they can be read later without the GatchaOpening.
		chestCost = go.Cost();
		currentTier = go.CurrentTier;

	}
}
