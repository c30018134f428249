/*
 * Chooses a human-readable name from claims: it tries the joined given and family names first,
 * then each direct name claim in array order, and returns null if none passes.
 */
using System.Security.Claims;
namespace Core.Portal.Chrome.Shell;
public static class PortalUserDisplayName
{
 private static readonly string[] DirectNameClaimTypes=["name",ClaimTypes.Name,"display_name","preferred_username"];
 public static string? Resolve(ClaimsPrincipal user)
 {
  ArgumentNullException.ThrowIfNull(user); string? given=ClaimValue(user,"given_name")??ClaimValue(user,ClaimTypes.GivenName);
  // With only one part present, the result is that part alone; with neither, it is an empty
  // string, which the readability check rejects.
  string? family=ClaimValue(user,"family_name")??ClaimValue(user,ClaimTypes.Surname);string? joined=string.Join(' ',new[]{given,family}.Where(value=>!string.IsNullOrWhiteSpace(value)));
  if(IsHumanReadable(joined))return joined;
  foreach(string type in DirectNameClaimTypes){string? value=ClaimValue(user,type);if(IsHumanReadable(value))return value;}
  return null;
 }
 private static string? ClaimValue(ClaimsPrincipal user,string claimType)=>user.FindFirst(claimType)?.Value?.Trim();
 private static bool IsHumanReadable(string? value)
 {
  // Values that look like emails, GUIDs, or identifiers prefixed with user_, usr_ or sub_ count as
  // unreadable.
  if(string.IsNullOrWhiteSpace(value)||value.Contains('@',StringComparison.Ordinal)||Guid.TryParse(value,out _))return false;
  return !value.StartsWith("user_",StringComparison.OrdinalIgnoreCase)&&!value.StartsWith("usr_",StringComparison.OrdinalIgnoreCase)&&!value.StartsWith("sub_",StringComparison.OrdinalIgnoreCase);
 }
}
