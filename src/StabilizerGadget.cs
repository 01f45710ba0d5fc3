/// <summary>
/// When powered and not recharging, strips one distortion from a passing call dot, spends a charge,
/// applies base side effects and risks breaking.
/// </summary>
public class StabilizerGadget : SwitchboardGadget
{
    public override void OnCallDotInteract(CallDot cd)
    {
        TryTreatCall(cd);
    }

    void TryTreatCall(CallDot cd)
    {
        if (!isCharging && isPowered)
        {
            // Already clean dots pass untouched, costing no charge and no break chance.
            if (!cd.DistortionIsGone())
            {
                SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("CallCure"), 1f, false, 1f, 1f);
                cd.DecreaseDistortion();
                ConsumeCharge();
                base.OnCallDotInteract(cd);
                ModifyBreakChance(breakChanceIncrease);
                TryBreak();
            }
        }
    }
}
