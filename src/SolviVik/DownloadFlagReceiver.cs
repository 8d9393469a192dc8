/*
 * Handles a response with no fields: Parse reads nothing, so the result depends only on the error
 * state that BaseReceiver holds.
 */
using System;
using System.Collections.Generic;
using Sollanex;


namespace SolviVik
{
	public class DownloadFlagReceiver : BaseReceiver
	{
		public DownloadFlagReceiver()
		{

		}


		public DownloadFlagReceiver( Dictionary< string, System.Object > _response ) : base( _response )
		{

		}


		public DownloadFlagReceiver( ErrorID.ID _error ) : base( _error )
		{
		}


		protected override void Parse( Dictionary< string, System.Object > _response )
		{


		}
	}
}
