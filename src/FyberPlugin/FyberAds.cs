/*
 * Holds enums for user attributes: gender, orientation, marital status, ethnicity, education and
 * connection type. Every member is lowercase and has a default ordinal starting at zero.
 */
namespace FyberPlugin
{
	public enum UserGender { male, female, other }
	public enum UserSexualOrientation { straight, bisexual, gay, unknown }
	public enum UserMaritalStatus { single, relationship, married, divorced, engaged }
	public enum UserEthnicity { asian, black, hispanic, indian, middle_eastern, native_american, pacific_islander, white, other }
	public enum UserEducation { other, none, high_school, in_college, some_college, associates, bachelors, masters, doctorate }
	public enum UserConnection { wifi, three_g}
}
