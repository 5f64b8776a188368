/*
 * Holds the slow-down power charge as an integer that starts at 0 and stays between 0 and 100.
 * Charging adds to it, and consuming succeeds only while the charge would stay above zero.
 */
using UnityEngine;

public class PowerUpsStatus {

	public const int POWER_TOOL_SLOWEMDOWN_MAX = 100;

	private const int POWER_TOOL_SLOWEMDOWN_DEFAULT_CHARGE = 45;
	private const int POWER_TOOL_SLOWEMDOWN_DEFAULT_CONSUME = 5;

	int powerTool_slowEmDown;

	public PowerUpsStatus() {
	}

	public void chargePowerTool_SlowEmDown(int amountToCharge = POWER_TOOL_SLOWEMDOWN_DEFAULT_CHARGE) { 
		amountToCharge = (powerTool_slowEmDown < POWER_TOOL_SLOWEMDOWN_MAX) ? amountToCharge : 0;
		powerTool_slowEmDown = powerTool_slowEmDown + amountToCharge;
		// Charging at 80 with the default 45 gives 125, which is clamped to 100.
		powerTool_slowEmDown = (powerTool_slowEmDown > POWER_TOOL_SLOWEMDOWN_MAX) ? POWER_TOOL_SLOWEMDOWN_MAX : powerTool_slowEmDown;
	}

	public bool consumePowerTool_SlowEmDown(float amountToConsume = POWER_TOOL_SLOWEMDOWN_DEFAULT_CONSUME) {
		// A request that would leave exactly zero fails and empties the charge, so consuming 1
		// from a charge of 1 returns false.
		if ((powerTool_slowEmDown - amountToConsume) > 0) {
			powerTool_slowEmDown -= (int) Mathf.Ceil(amountToConsume);
			return true;
		}
		else {
			powerTool_slowEmDown = 0;
			return false;
		}
	}

	public int PowerTool_slowEmDown {
		get { return powerTool_slowEmDown; }
	}
}
