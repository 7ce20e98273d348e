/*
 * Callback contract that receives the list of contacts selected as recipients.
 */
using System.Collections.Generic;
using BrireDor.Models;

namespace BrireDor.Screens
{
	public interface ISelectRecipientDelegate
	{
        void ContactsSelected(List<Contact> contacts);
	}
}
