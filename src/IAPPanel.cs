/*
 * Animates a character shop panel. Start caches components and shrinks the parts to zero, and
 * BringInPanel and ClosePanel scale them in and out. ShowCharacterLock fills in the selected
 * character's name, rarity and store price, then shows either the purchase button with a lock or
 * the enable toggle. selectedType, which ShowCharacterLock sets, is the character that
 * ToggleCharacter later switches on or off in PenguinSuit. Text and rarity changes shrink the
 * element, swap the content when the shrink completes, then grow it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using TMPro;

public class IAPPanel : MonoBehaviour {

	public GameObject homeButton;
	public GameObject iapButtonObject;
	public GameObject lockIcon;
	public GameObject iapToggleObject;
	public GameObject iapRarityObject;
	public GameObject descriptionObject;
	public ButtonToggle iapButtonToggle;

	IAPButton iapButton;
	Toggle iapToggle;
	Image rarityBGImage;

	public TextMeshProUGUI rarityText;
	public TextMeshProUGUI descriptionText;
	public TextMeshProUGUI costText;

	PenguinSuit.Type selectedType;
	PenguinData.Rarity prevRarity;



	// Use this for initialization
	void Start () {

		// These are cached here because ShowCharacterLock writes the product id into iapButton and
		// FinishRarity recolours rarityBGImage, so both need Start to have run.
		iapButton = iapButtonObject.GetComponent<IAPButton>();
		iapToggle = iapToggleObject.GetComponent<Toggle>();

		homeButton.transform.localScale = Vector3.zero;
		iapButtonObject.transform.localScale = Vector3.zero;
		lockIcon.transform.localScale = Vector3.zero;
		descriptionObject.transform.localScale = Vector3.zero;
		descriptionText.transform.localScale = Vector3.zero;

		iapRarityObject.transform.localScale = Vector3.zero;
		iapButtonToggle.transform.localScale = Vector3.zero;

		rarityBGImage = iapRarityObject.GetComponent<Image>();

	}
	
	public void BringInPanel()
	{
		iapToggleObject.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f);
		iapRarityObject.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
		descriptionText.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.4f);
		descriptionObject.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.4f);
		iapButtonToggle.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.5f);
		homeButton.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(1f);

	}

	public void ClosePanel()
	{
		iapButtonObject.transform.DOScale(0f, 0.3f);
		lockIcon.transform.DOScale(0f, 0.3f);
		iapToggleObject.transform.DOScale(0f, 0.3f);
		iapRarityObject.transform.DOScale(0f, 0.3f);
		iapButtonToggle.transform.DOScale(0f, 0.3f);
		homeButton.transform.DOScale(0f, 0.3f);
		descriptionObject.transform.DOScale(0f, 0.3f);
	}

	public void ToggleCharacter()
	{
		if(PenguinSuit.Instance.IsEnabledType(selectedType) == false) {
			PenguinSuit.Instance.EnableType(selectedType);
		}
		else {
			PenguinSuit.Instance.DisableType(selectedType);
		}

		// The toggle visual is set from PenguinSuit's state after the change, not from the branch
		// that was taken.
		iapButtonToggle.Toggle(PenguinSuit.Instance.IsEnabledType(selectedType));
		GameUI.Instance.camItemHandle.UpdateCurrentDisplayPenguin();
	}

	public void RunText(string s)
	{
		// The new text is set only after the 0.1 s shrink completes, so the old text is never seen
		// growing back with the new content.
		descriptionText.transform.DOScale(0f, 0.1f).OnComplete(() => {
			FinishText(s);
		});
	}

	public void FinishText(string s)
	{
		descriptionText.text = s;
		descriptionText.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
	}

	public void RunRarity(PenguinData.Rarity r)
	{
		// Repeat calls with the same rarity skip the shrink-and-grow animation.
		if(prevRarity == r) {
			return;
		}

		prevRarity = r;

		iapRarityObject.transform.DOScale(0f, 0.1f).OnComplete(() => {
			FinishRarity(r);
		});
	}

	public void FinishRarity(PenguinData.Rarity r)
	{
		rarityText.text = r.ToString();
		rarityBGImage.color = Tunables.Instance.GetRarityTabColor(r);
		iapRarityObject.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
	}

	public void ShowCharacterLock(bool isLocked, PenguinSuit.Type type = PenguinSuit.Type.Normal)
	{
		selectedType = type;
		
		if(type != PenguinSuit.Type.Normal) {

			// The Normal type skips this lookup, so the button's product id and the price text
			// stay as they were.
			string productID = PenguinSuit.Instance.GetProductID(type);
    		Product product = CodelessIAPStoreListener.Instance.GetProduct(productID);
    		iapButton.productId = productID;
    		// A null product shows an empty price.
    		costText.text = product != null ? product.metadata.localizedPriceString : "";
		}

		
		var pd = PenguinData.Instance.PenguinInfo(type);

		if(type == PenguinSuit.Type.Normal) {
			RunText("MR. WOBBLE");
		}
		else {
			RunText(pd.name);
		}
		RunRarity(pd.rarity);

		// The locked case shows the buy button and lock and hides both toggles. The unlocked case
		// does the reverse and sets the toggle to whether the type is enabled.
		if (isLocked) {
			iapButtonObject.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
			lockIcon.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
			iapToggleObject.transform.DOScale(0f, 0.3f).SetEase(Ease.OutBack);
			iapButtonToggle.transform.DOScale(0f, 0.3f).SetEase(Ease.OutBack);
		}
		else {
			iapButtonObject.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
			lockIcon.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
			iapToggleObject.transform.DOScale(1f, 0.3f).SetEase(Ease.InBack);
			iapButtonToggle.transform.DOScale(1f, 0.3f).SetEase(Ease.InBack);

			iapButtonToggle.Toggle(PenguinSuit.Instance.IsEnabledType(type));
		}
	}

	string GetRarityName(PenguinData.Rarity r)
	{
		
		
		// Values outside the three listed fall back to COMMON.
		switch(r) {
			case PenguinData.Rarity.COMMON:
				return "COMMON";
			
			case PenguinData.Rarity.UNCOMMON:
				return "UNCOMMON";
			
			case PenguinData.Rarity.RARE:
				return "RARE";
			

			default:
				return "COMMON";
		}
	}

	public void ShowPurchasedItem()
	{
		// The scales are set directly rather than tweened, so the swap from purchase button to
		// toggle is immediate.
		iapButtonObject.transform.localScale = Vector3.zero;
		iapToggleObject.transform.localScale = Vector3.one;
	}
}
