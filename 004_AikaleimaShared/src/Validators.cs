/*
 * Extension methods that check required fields on response objects, writing a required-field
 * message into each matching error property and returning true only when none was set. Each method
 * first blanks its error fields, so a call reflects only the current values and never stale errors
 * from an earlier run.
 */
namespace AikaleimaShared;

public static class Validators
{
	public static bool IsValidDeviceResponse(this DeviceResponse device)
	{
		device.NameError = "";

		// Null and empty fail; whitespace-only names pass.
		if (string.IsNullOrEmpty(device.Name))
		{
			device.NameError = "Laitteen tunniste on pakollinen kenttä";
		}

		return device.NameError.Length == 0;
	}

	public static bool IsValidStampcategoryResponse(this StampcategoryResponse stampcategoryResponse)
	{
		stampcategoryResponse.NameError = "";
		stampcategoryResponse.ExternalKeyError = "";

		if (string.IsNullOrEmpty(stampcategoryResponse.Name))
		{
			stampcategoryResponse.NameError = "Leimauslajin nimi on pakollinen kenttä";
		}

		if (string.IsNullOrEmpty(stampcategoryResponse.ExternalKey))
		{
			stampcategoryResponse.ExternalKeyError = "Leimauslajin tunnus on pakollinen kenttä";
		}

		// Concatenating works as an any-error test: e.g. Name empty but ExternalKey set gives a
		// non-empty sum, so the result is false.
		var errors = stampcategoryResponse.NameError + stampcategoryResponse.ExternalKeyError;

		return errors.Length == 0;
	}

	public static bool IsValidStamperResponse(this StamperResponse stamperResponse)
	{
		stamperResponse.NameError = "";
		stamperResponse.ExternalKeyError = "";

		if (string.IsNullOrEmpty(stamperResponse.Name))
		{
			stamperResponse.NameError = "Leimaajan nimi on pakollinen kenttä";
		}

		if (string.IsNullOrEmpty(stamperResponse.ExternalKey))
		{
			stamperResponse.ExternalKeyError = "Leimaajan tunnus on pakollinen kenttä";
		}

		var errors = stamperResponse.NameError + stamperResponse.ExternalKeyError;

		return errors.Length == 0;
	}

	public static bool IsValidUserResponse(this UserResponse user)
	{
		user.NameError = "";

		if (string.IsNullOrEmpty(user.Name))
		{
			user.NameError = "Nimi on pakollinen kenttä";
		}

		return user.NameError.Length == 0;
	}
}
