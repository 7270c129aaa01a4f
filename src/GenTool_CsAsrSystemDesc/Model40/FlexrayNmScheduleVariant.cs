/*
 * The seven FlexRay network management schedule variants.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum FlexrayNmScheduleVariant
	{
		ScheduleVariant1,
		ScheduleVariant2,
		ScheduleVariant3,
		ScheduleVariant4,
		ScheduleVariant5,
		ScheduleVariant6,
		ScheduleVariant7,
	}
}
