/// <summary>
/// Team positions numbered from zero, with None at -1 and Count equal to nine, the number of real
/// positions.
/// </summary>
public enum eOffensePosition
{
  None = -1,

  PitcherOrDH,
  Catcher,
  FirstBase,
  SecondBase,
  ThirdBase,
  Shortstop,
  LeftField,
  CenterField,
  RightField,

  Count
}
