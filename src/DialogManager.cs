/*
 * Holds the scene's dialog controllers in serialized fields filled in the scene, and hands them
 * out through read-only properties. Other code reaches a dialog as
 * Singleton<DialogManager>.Instance.ContinueDialog and the like. Nothing is created or looked up
 * here, so a field left unset in the scene makes its property return null.
 */
using UnityEngine;

public class DialogManager : Singleton<DialogManager> {
	[SerializeField]
	private ContinueDialog m_ContinueDialog;
	[SerializeField]
	private HelpDialogViewController m_HelpDialogViewController;
	[SerializeField]
	private ItemBuyDialog m_ItemBuyDialog;
	[SerializeField]
	private MessageDialogViewController m_MessageDialogViewController;
	[SerializeField]
	private PauseDialog m_PauseDialog;
	[SerializeField]
	private ReviewDialogViewController m_ReviewDialogViewController;
	[SerializeField]
	private ShowAdDialogViewController m_ShowAdDialogViewController;

	public ContinueDialog ContinueDialog { get { return m_ContinueDialog; } }
	public HelpDialogViewController HelpDialogViewController { get { return m_HelpDialogViewController; } }
	public ItemBuyDialog ItemBuyDialog { get { return m_ItemBuyDialog; } }
	public MessageDialogViewController MessageDialogViewController { get { return m_MessageDialogViewController; } }
	public PauseDialog PauseDialog { get { return m_PauseDialog; } }
	public ReviewDialogViewController ReviewDialogViewController { get { return m_ReviewDialogViewController; } }
	public ShowAdDialogViewController ShowAdDialogViewController { get { return m_ShowAdDialogViewController; } }
}
