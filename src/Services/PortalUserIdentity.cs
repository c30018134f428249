namespace Core.Portal.Chrome.Services;

using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Resolves a stable preference identity from OIDC claims. A GUID-valued uid claim wins;
/// otherwise the id is derived from the email (or name) claim. Hashes are deterministic SHA-1
/// variants of a fixed namespace (not cryptographic proofs).
/// </summary>
public static class PortalUserIdentity
{
    /// <summary>
    /// Order sets priority: the first claim holding a non-empty GUID wins.
    /// </summary>
    private static readonly string[] UidClaimTypes =
    [
        "user_uid",
        "uid",
        "sub",
        ClaimTypes.NameIdentifier
    ];

    private static readonly byte[] EmailNamespace =
        Guid.Parse("8f2a7c14-9d3b-4e6a-b1c0-5e7f9a2d4c60").ToByteArray();

    public static string? Resolve(ClaimsPrincipal? user)
    {
        if (user?.Identity?.IsAuthenticated != true)
        {
            return null;
        }

        foreach (var claimType in UidClaimTypes)
        {
            var value = user.FindFirst(claimType)?.Value;
            // Non-GUID values, such as a numeric "sub", and Guid.Empty are skipped.
            if (!string.IsNullOrWhiteSpace(value)
                && Guid.TryParse(value, out var parsed)
                && parsed != Guid.Empty)
            {
                return parsed.ToString();
            }
        }

        // A non-GUID NameIdentifier can end up here and is hashed like an email.
        var email = user.FindFirst(ClaimTypes.Email)?.Value
                    ?? user.FindFirst("email")?.Value
                    ?? user.FindFirst(ClaimTypes.Name)?.Value
                    ?? user.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        if (!string.IsNullOrWhiteSpace(email))
        {
            return DeterministicUid(email).ToString();
        }

        return null;
    }

    /// <summary>Deterministic UUID-shaped id derived from an email address.</summary>
    public static Guid DeterministicUid(string email)
    {
        var normalized = email.Trim().ToLowerInvariant();
        var nameBytes = Encoding.UTF8.GetBytes(normalized);
        // The 16 namespace bytes come first, followed by the UTF-8 name bytes.
        var concat = new byte[EmailNamespace.Length + nameBytes.Length];
        Buffer.BlockCopy(EmailNamespace, 0, concat, 0, EmailNamespace.Length);
        Buffer.BlockCopy(nameBytes, 0, concat, EmailNamespace.Length, nameBytes.Length);
        var hash = SHA1.HashData(concat);
        var guidBytes = new byte[16];
        // SHA-1 yields 20 bytes; only the first 16 are kept.
        Array.Copy(hash, guidBytes, guidBytes.Length);
        // This keeps the low nibble of byte 6 and sets its high nibble to 5, so 0xA7 becomes 0x57.
        guidBytes[6] = (byte)((guidBytes[6] & 0x0F) | 0x50);
        // This keeps the low six bits of byte 8 and sets the top two to 10, so 0xFF becomes 0xBF.
        guidBytes[8] = (byte)((guidBytes[8] & 0x3F) | 0x80);
        return new Guid(guidBytes);
    }
}
