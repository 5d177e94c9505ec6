// Stand-in for a sign-in service (none is rebuilt here): it signs in any email address
// (something@something.something) with a non-empty password and refuses anything else.
using System.Text.RegularExpressions;

public class UserAuthorization
{
	private SignInUser user;

	public SignInUser GetUser()
	{
		return user;
	}

	public static UserAuthorization SignIn(string email, string password)
	{
		if (string.IsNullOrEmpty(password) || email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
			return null;
		UserAuthorization auth = new UserAuthorization();
		auth.user = new SignInUser();
		auth.user.email = email;
		return auth;
	}
}
