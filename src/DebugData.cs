using Assets.YomiAssets.Scripts.Data;
using UnityEngine;

public class DebugData : MonoBehaviour
{
	/// <summary>
	/// Static, so all DebugData instances share the collector obtained in Start.
	/// </summary>
	protected static DataInfoHolder dataCollector;
	public GUIText WeaponPref;
	public GUIText WeaponVal;
	public GUIText GamePlanPref;
	public GUIText GamePlanVal;
	public GUIText DeathTrackingPref;
	public GUIText DeathTrackingVal;
	public GUIText SkilledDefensePref;
	public GUIText SkilledDefenseVal;
	public GUIText AccuracyPref;
	public GUIText AccuracyVal;
	public GUIText DamageRPref;
	public GUIText DamageRVal;
	public GUIText Y;
	public GUIText O;
	public GUIText M;
	public GUIText I;
	private int total = 0;

	void Start()
	{
		dataCollector = DataInfoHolder.Instance;
	}

	void Update()
	{
		// total is rebuilt from zero each frame, and only queues whose count label is assigned add
		// to it.
		total = 0;
		if (WeaponPref != null && !dataCollector.WeaponPreference.isEmpty())
		{
			// Unassigned labels are skipped, and so are empty queues, which keeps peek from
			// returning null here.
			WeaponPref.text = "" + dataCollector.WeaponPreference.peek().getValue();
		}

		if (WeaponVal != null && !dataCollector.WeaponPreference.isEmpty())
		{
			int weaponVal = dataCollector.WeaponPreference.peek().getData();
			WeaponVal.text = "" + weaponVal;
			total += weaponVal;
		}

		if (GamePlanPref != null && !dataCollector.GamePlanInference.isEmpty())
		{
			GamePlanPref.text = "" + dataCollector.GamePlanInference.peek().getValue();
		}

		if (GamePlanVal != null && !dataCollector.GamePlanInference.isEmpty())
		{
			int gamePlan = dataCollector.GamePlanInference.peek().getData();
			GamePlanVal.text = "" + gamePlan;
			total += gamePlan;
		}

		if (DeathTrackingPref != null && !dataCollector.DeathTracking.isEmpty())
		{
			DeathTrackingPref.text = "" + dataCollector.DeathTracking.peek().getValue();
		}

		if (DeathTrackingVal != null && !dataCollector.DeathTracking.isEmpty())
		{
			int deathTracking = dataCollector.DeathTracking.peek().getData();
			DeathTrackingVal.text = "" + deathTracking;
			total += deathTracking;
		}

		if (SkilledDefensePref != null && !dataCollector.SkilledDefense.isEmpty())
		{
			SkilledDefensePref.text = "" + dataCollector.SkilledDefense.peek().getValue();
		}

		if (SkilledDefenseVal != null && !dataCollector.SkilledDefense.isEmpty())
		{
			int skilled = dataCollector.SkilledDefense.peek().getData();
			SkilledDefenseVal.text = "" + skilled;
			total += skilled;
		}

		if (AccuracyPref != null && !dataCollector.DefensiveAccuracy.isEmpty())
		{
			AccuracyPref.text = "" + dataCollector.DefensiveAccuracy.peek().getValue();
		}

		if (AccuracyVal != null && !dataCollector.DefensiveAccuracy.isEmpty())
		{
			int accuracy = dataCollector.DefensiveAccuracy.peek().getData();
			AccuracyVal.text = "" + accuracy;
			total += accuracy;
		}

		if (DamageRPref != null && !dataCollector.DamageRatio.isEmpty())
		{
			DamageRPref.text = "" + dataCollector.DamageRatio.peek().getValue();
		}

		if (DamageRVal != null && !dataCollector.DamageRatio.isEmpty())
		{
			int dmgRatio = dataCollector.DamageRatio.peek().getData();
			DamageRVal.text = "" + dmgRatio;
			total += dmgRatio;
		}

		// Thresholds are at least 50, at least 100, above 150 and above 200. For example, top
		// counts of 30 and 25 sum to 55, which activates Y only. Nothing here deactivates the
		// labels, so once shown they stay shown even if total falls.
		if (total >= 50)
		{
            Y.gameObject.SetActive(true);
		}
		if (total >= 100)
		{
			O.gameObject.SetActive(true);
		}
		if (total > 150)
		{
			M.gameObject.SetActive(true);
		}
		if (total > 200)
		{
			I.gameObject.SetActive(true);
		}
	}
}
