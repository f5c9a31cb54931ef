/*
 * One place to reach every game and top screen view controller. Each controller is a serialized
 * field assigned in the inspector and exposed through a read-only property of the same name.
 * Callers go through Singleton<ViewControllerManager>.Instance, which finds the object already in
 * the scene. If the scene has none, Instance adds a new object whose fields were never assigned,
 * so every property returns null. The manager calls nothing itself, so each controller's Init and
 * the order of calls are left to the callers.
 */
using UnityEngine;

public class ViewControllerManager : Singleton<ViewControllerManager> {
	/// <summary>
	/// A field left unassigned stays null, and this shows only when its property is used.
	/// </summary>
	[SerializeField]
	private ComboViewController m_ComboViewController;
	[SerializeField]
	private FastForwardViewController m_FastForwardViewController;
	[SerializeField]
	private GameEffectViewController m_GameEffectViewController;
	[SerializeField]
	private GameOverViewController m_GameOverViewController;
	[SerializeField]
	private GameStartViewController m_GameStartViewController;
	[SerializeField]
	private GimicGetEffectViewController m_GimicGetEffectViewController;
	[SerializeField]
	private GimicSelectViewController m_GimicSelectViewController;
	[SerializeField]
	private LifeViewController m_LifeViewController;
	/// <summary>
	/// The map, effect and NPC controllers whose code is shown here each have an Init that hides
	/// their objects, so Init has to come before the calls that show them.
	/// </summary>
	[SerializeField]
	private MapBackGroundViewController m_MapBackGroundViewController;
	[SerializeField]
	private MapCursorViewController m_MapCursorViewController;
	[SerializeField]
	private MapGimicBeatViewController m_MapGimicBeatViewController;
	[SerializeField]
	private MapGimicViewController m_MapGimicViewController;
	[SerializeField]
	private MapViewController m_MapViewController;
	[SerializeField]
	private MissEffectViewController m_MissEffectViewController;
	[SerializeField]
	private NpcViewController m_NpcViewController;
	/// <summary>
	/// RecordingViewController keeps its own on/off flag; its Init resets the flag and hides the
	/// indicator without stopping a recording.
	/// </summary>
	[SerializeField]
	private RecordingViewController m_RecordingViewController;
	[SerializeField]
	private ResultViewController m_ResultViewController;
	[SerializeField]
	private ScoreEffectViewController m_ScoreEffectViewController;
	[SerializeField]
	private ScoreViewController m_ScoreViewController;
	/// <summary>
	/// StageWaveViewController reads StageManager in Init, so it shows whatever StageManager holds
	/// at that moment.
	/// </summary>
	[SerializeField]
	private StageWaveViewController m_StageWaveViewController;
	/// <summary>
	/// TopBackGround and TopBonusBox start hidden after Init and appear only through StartNpcs and
	/// StartSetup.
	/// </summary>
	[SerializeField]
	private TopBackGroundViewController m_TopBackGroundViewController;
	[SerializeField]
	private TopBonusBoxViewController m_TopBonusBoxViewController;
	/// <summary>
	/// TopButtonViewController needs Init with a start callback before its button is clicked.
	/// </summary>
	[SerializeField]
	private TopButtonViewController m_TopButtonViewController;
	[SerializeField]
	private TopHighScoreViewController m_TopHighScoreViewController;
	/// <summary>
	/// TopJewel and TopHighScore read GameSystem only in Init, so they need Init again to show new
	/// values.
	/// </summary>
	[SerializeField]
	private TopJewelViewController m_TopJewelViewController;
	[SerializeField]
	private TopRankViewController m_TopRankViewController;

	/// <summary>
	/// The properties only return the fields, so each call gives back the same inspector object.
	/// </summary>
	public ComboViewController ComboViewController { get { return m_ComboViewController; } }
	public FastForwardViewController FastForwardViewController { get { return m_FastForwardViewController; } }
	public GameEffectViewController GameEffectViewController { get { return m_GameEffectViewController; } }
	public GameOverViewController GameOverViewController { get { return m_GameOverViewController; } }
	public GameStartViewController GameStartViewController { get { return m_GameStartViewController; } }
	public GimicGetEffectViewController GimicGetEffectViewController { get { return m_GimicGetEffectViewController; } }
	public GimicSelectViewController GimicSelectViewController { get { return m_GimicSelectViewController; } }
	public LifeViewController LifeViewController { get { return m_LifeViewController; } }
	public MapBackGroundViewController MapBackGroundViewController { get { return m_MapBackGroundViewController; } }
	public MapCursorViewController MapCursorViewController { get { return m_MapCursorViewController; } }
	public MapGimicBeatViewController MapGimicBeatViewController { get { return m_MapGimicBeatViewController; } }
	public MapGimicViewController MapGimicViewController { get { return m_MapGimicViewController; } }
	public MapViewController MapViewController { get { return m_MapViewController; } }
	public MissEffectViewController MissEffectViewController { get { return m_MissEffectViewController; } }
	public NpcViewController NpcViewController { get { return m_NpcViewController; } }
	public RecordingViewController RecordingViewController { get { return m_RecordingViewController; } }
	public ResultViewController ResultViewController { get { return m_ResultViewController; } }
	public ScoreEffectViewController ScoreEffectViewController { get { return m_ScoreEffectViewController; } }
	public ScoreViewController ScoreViewController { get { return m_ScoreViewController; } }
	public StageWaveViewController StageWaveViewController { get { return m_StageWaveViewController; } }
	public TopBackGroundViewController TopBackGroundViewController { get { return m_TopBackGroundViewController; } }
	public TopBonusBoxViewController TopBonusBoxViewController { get { return m_TopBonusBoxViewController; } }
	public TopButtonViewController TopButtonViewController { get { return m_TopButtonViewController; } }
	public TopHighScoreViewController TopHighScoreViewController { get { return m_TopHighScoreViewController; } }
	// The callers spell this one "Veiw".
	public TopJewelViewController TopJewelViewController { get { return m_TopJewelViewController; } }
	public TopRankViewController TopRankViewController { get { return m_TopRankViewController; } }
}
