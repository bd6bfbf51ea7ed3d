public enum SuperField
{
    Barriar,
    CruelFlow,
    DoublePhase,
    DubTune,
    GuaDua,
    RedHot,
    RequiemField,
    Silent,
    nISqed
}
